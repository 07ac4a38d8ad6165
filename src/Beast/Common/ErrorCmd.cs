/*
 * Turns error events into popups. An integer payload is treated as a server error code and looked
 * up in a table of Chinese messages built in the constructor; the resulting OK popup dispatches
 * OffLine when closed, which OffLineCmd handles by leaving the battle, disconnecting and returning
 * to Login. Any other payload is shown as plain notification text.
 */
using System.Collections.Generic;
using Beast.Common;
using Beast.MVC;
using UnityEngine;

namespace Beast.Common
{
    public class ErrorCmd : Command
    {
        Dictionary<int, string> messages;

        /// <summary>
        /// Built per command instance; Dictionary.Add throws on a repeated key, so each code may
        /// appear only once.
        /// </summary>
        public ErrorCmd()
        {
            Dictionary<int, string> map = new Dictionary<int, string>();
            map.Add(-2, "服务器处于维护状态");
            map.Add(-1, "app版本太低");
            map.Add(11, "API不存在");
            map.Add(12, "版本号格式错误");
            map.Add(13, "版本号不存在");
            map.Add(15, "API拒绝访问");
            map.Add(21, "signature非法");
            map.Add(22, "用户未登录");
            map.Add(23, "参数非法");
            map.Add(24, "参数类型非法");
            map.Add(99, "未知错误");
            map.Add(100, "facebook账户已注册");
            map.Add(111, "token不存在");
            map.Add(115, "钻石不足");
            map.Add(116, "爱心不足");
            map.Add(117, "token未认证");
            map.Add(118, "物品数量不足");
            map.Add(119, "物品不存在");
            map.Add(200, "arena 战斗记录已处理");
            map.Add(201, "头像不存在");
            map.Add(202, "国旗不存在");
            map.Add(205, "英雄不存在");
            map.Add(207, "英雄已达到最大等级");
            map.Add(219, "arena 战斗记录不存在");
            map.Add(220, "arena 战斗状态非法");
            map.Add(223, "进化的英雄不相同");
            map.Add(224, "英雄进化次数达到上限值");
            map.Add(227, "装备已达到最大等级");
            map.Add(228, "金币不足");
            map.Add(300, "world 关卡战斗记录已处理");
            map.Add(302, "world 不存在");
            map.Add(303, "world 状态非法");
            map.Add(307, "world 英雄处于冷却状态");
            map.Add(308, "world 关卡战斗记录不存在");
            map.Add(309, "world 处于冷却的英雄不存在");
            map.Add(312, "world 关卡不存在");
            map.Add(314, "装备升级材料不足");
            map.Add(317, "装备已存在装备槽位中");
            map.Add(318, "英雄已存在英雄槽位中");
            map.Add(319, "装备槽位未解锁");
            map.Add(320, "装备槽位已解锁");
            map.Add(321, "arena 段位奖励任务未完成");
            map.Add(322, "arena 段位欸奖励已领取");
            map.Add(323, "arena 用户信息不存在");
            map.Add(325, "奖励的物品类型不支持");
            map.Add(326, "英雄队伍槽位不存在");
            map.Add(327, "孵化蛋 数据不存在");
            map.Add(328, "孵化蛋 状态非法");
            map.Add(329, "孵化蛋 冷却时间未结束");
            map.Add(330, "孵化蛋 冷却时间已结束");
            map.Add(331, "world 主题状态非法");
            map.Add(333, "world 关卡未解锁");
            map.Add(334, "world 主题未解锁");
            map.Add(335, "Shop 购买的商品不正确");
            map.Add(336, "Shop 当日购买次数达到上限值");
            this.messages = map;
        }

        public override void Execute()
        {
            object data = evt.data;
            // A null payload fails the int test and then throws on ToString.
            if (data is int)
                NetWorkError((int)data);
            else
                dispatcher.Dispatch(GlobalEvent.Notification, data.ToString());
            
        }

        void NetWorkError(int code)
        {
            Debug.LogWarning("TODO 请求失败的处理");
            Debug.LogWarning("正确的处理方法，应该是根据 请求类型，来觉得是否需要 强制跳转界面");
            NSBody body = new NSBody();
            // Codes missing from the table, such as 404, fall back to the fixed English text.
            body.content = messages.ContainsKey(code) ? messages[code] : "Unkown Error";
            body.style = NSStyle.Default | NSStyle.OK;
            // The callback ignores the button result, so whatever is pressed it dispatches
            // OffLine.
            body.callback = (x) => dispatcher.Dispatch(GlobalEvent.OffLine);
            dispatcher.Dispatch(GlobalEvent.Notification, body);
        }
    }
}
