// Stand-in for the larger program's JSON utility (Nova.SampleFrameWork.Utilities), which is not
// here: it hands on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace Nova.SampleFrameWork.Utilities
{
    public static class JsonUtils
    {
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
