/*
 * Command whose Execute does nothing when triggered.
 */
using LitJson;
using Beast.MVC;

namespace Beast.Common
{
    public class AlertCmd : Command
    {
        public override void Execute()
        { 

        }
    }
}
