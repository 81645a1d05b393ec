/*
 * Plain data classes whose lower-case, underscore-separated property names match the keys of JSON
 * bodies, suitable for `JavaScriptSerializer`, which this file imports. Renaming a property would
 * break the mapping to its key.
 */
using SPConfig.Gv17.Data;
using SPConfig.SP231.Data;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace SPConfig
{
    public class IsConnectedResponse
    {
        public string partial_uid { set; get; }
        public bool is_connected { set; get; }
        public string error { set; get; }
        public string uid { set; get; }
        public byte signal_level { set; get; }
        public string hw_id { set; get; }


    }

    public class ControlDeviceRequest
    {
        public string partial_uid { set; get; }
        public string request_id { set; get; }
        public string data { set; get; }
        public string cloud_access_code { set; get; }
        public bool response_required { set; get; }
    }
    public class ControlDeviceResponse
    {
        public string partial_uid { set; get; }
        public string request_id { set; get; }
        public string uid { set; get; }
        /// <summary>
        /// Unlike the request's single `data` string, the response carries a list of strings.
        /// </summary>
        public List<string> data { set; get; }
        public string error { set; get; }

        public string hw_id { set; get; }

        public string oid { set; get; }

    }
    class TokenResponse
    {
        public string token { get; set; }
    }

}
