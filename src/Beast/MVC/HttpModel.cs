/*
 * Base for models that talk to the server: it receives the injected HttpService and reads the
 * code, user and display fields of LitJson responses.
 */
using Beast.Common;
using LitJson;
using strange.extensions.injector.api;
using UnityEngine;

namespace Beast.MVC
{
    public class HttpModel : Model
    {
        public HttpModel()
        {
            
        }

        [Inject]
        public HttpService http { get; set; }

        /// <summary>
        /// Is the success.
        /// </summary>
        /// <returns><c>true</c>, if success was ised, <c>false</c> otherwise.</returns>
        /// <param name="data">Data.</param>
        public bool Success(JsonData data)
        {
            // Code 0 means success; any other value, including the negative codes listed in
            // ErrorCmd, gives false.
            int code = this.ResCode(data);
            if(code != 0)
			{
				return false;
			}
            return true;
        }
        public int ResCode(JsonData res)
        {
            return (int) res["code"];
        }

        public JsonData ResUser(JsonData res)
        {
            return res["user"];
        }
        public JsonData ResDisplay(JsonData res)
        {
            return res["display"];
        }
    }
}
