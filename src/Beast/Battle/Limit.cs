/*
 * AttackLimitModel collects limitation entries. `hasLitmit` turns true once any entry is added,
 * and IsValid reports whether any entry's validId equals a cell value. LimitMediator gives the
 * list to LimitView once, when it registers, so entries added later are not shown until it
 * registers again.
 */
using System.Collections.Generic;
using System.Linq;
using Beast.Data;
using Beast.MVC;
using UnityEngine.UI;
namespace Beast.Battle
{
    public class AttackLimitModel
    {
        public AttackLimitModel()
        {
            validList = new List<XlsLimitation>();
        }

        public List<XlsLimitation> validList { get; private set; }

        public void Add(XlsLimitation item)
        {
            validList.Add(item);
        }

        public bool hasLitmit
        {
            get
            {
                return validList.Count > 0;
            }
        }

        public bool IsValid(int cellValue)
        {
            // Linear scan of the entries; an empty list gives false.
            return validList.Any(x => { return x.validId == cellValue; });
        }
    }

    public class LimitMediator : Mediator
    {
        public LimitMediator()
        {
        }

        [Inject]
        public AttackLimitModel model { get; set; }
        [Inject]
        public LimitView view { get; set; }

        public override void OnRegister()
        {
            view.ResetView(model.validList);
        }
    }
}
