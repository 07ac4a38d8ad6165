/*
 * One row of a world's stage list (up to three DataStage): each stage cell shows its stage and
 * selects it when tapped; cells past the row's end are hidden. A stage that has just gained stars
 * sends one position per new star, so the reward view can fly them in.
 */
using System.Collections.Generic;
using System.Linq;
using Beast.Common;
using NSUListView;

namespace Beast.World
{
    public class WorldStageRowRenderer : IUListItemView
    {
        public WorldStageItemRenderer[] stages;

        public override void SetData(object data)
        {
            var row = data as List<DataStage>;
            for (int i = 0; i < stages.Length; i++)
            {
                stages[i].gameObject.SetActive(i < row.Count);
                if (i >= row.Count) continue;
                var stage = row[i];
                stages[i].SetData(new DataWorldStageItemRenderer { id = stage.id, name = stage.name, isLock = stage.isLock, star = stage.star, OnShowStageInfo = x => stage.OnSelect(stage) });
                int got = stage.isNewComplete ? stage.star : stage.newGotStar;
                if (got > 0) stage.OnSend(Enumerable.Repeat(stages[i].transform.position, got).ToList());
            }
        }
    }
}
