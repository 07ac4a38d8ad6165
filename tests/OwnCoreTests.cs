using System;
using System.Globalization;
using Beast;
using Beast.Common;
using Beast.Data;
using Beast.Utils;
using LitJson;
using UnityEngine;
using Xunit;

namespace Beast.Tests
{
    // Shares the engine's frame loop, so it runs apart from other tests that drive frames.
    [Collection("Engine")]
    public class OwnCoreTests
    {
        [Fact]
        public void TimerManagerCountdownTicksEachIntervalUntilItRemovesItself()
        {
            int ticks = 0;
            TimerManager.Register(Config.TimerID.WORLD, 1f, () => { if (++ticks == 3) TimerManager.Remove(Config.TimerID.WORLD); });
            for (int i = 0; i < 20; i++) Engine.Frame(0.5f);
            Assert.Equal(3, ticks);
        }

        [Fact]
        public void TimeUtilsCountsDownToAFutureDateOnly()
        {
            string past = DateTime.UtcNow.AddMinutes(-5).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            string future = DateTime.UtcNow.AddMinutes(5).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.True(past.Expired());
            Assert.Equal(TimeSpan.Zero, past.Offset());
            Assert.True(TimeUtils.CD(future));
            Assert.InRange(future.Offset().TotalSeconds, 299, 300);
        }

        [Fact]
        public void I18nFormatsKnownKeysAndShowsUnknownOnesAsKeys()
        {
            Assert.Equal("Network connection failed.", "popup.failure.network".i18n());
            Assert.Equal("x5", "button.cost.together".i18n(5));
            Assert.Equal("no.such.key", I18nExtension.i18n("no.such.key"));
        }

        [Fact]
        public void ToObjectMapsAUserDeltaIntoAVo()
        {
            var item = JsonMapper.ToObject("{\"id\":7,\"updated\":2,\"itemId\":1001,\"amount\":3}").ToObject<VoUserItem>();
            Assert.Equal((7, 2, 1001, 3), (item.id, item.updated, item.itemId, item.amount));
        }
    }
}
