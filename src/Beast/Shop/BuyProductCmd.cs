/*
 * Command whose Execute only defers to the base Command.
 */
using Beast.MVC;

namespace Beast.Shop
{
    public class BuyProductCmd : Command
    {
        public override void Execute()
        {
            base.Execute();
        }
    }
}
