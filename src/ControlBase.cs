/*
 * Builds REST endpoint paths and small JSON request bodies for controller image-quality, gamma and
 * test-pattern settings, and sends them to a controller over HTTP. The path getters and body
 * builders produce the string arguments taken by SendURLData, GetURLData and PostURLData. All
 * three send methods target only the first entry in SelectedEquipmentManager's selected list, by
 * its IP address, and return ParameterError when that list is null or empty. Bodies are either
 * ad-hoc dictionaries or the nested Json.NET-annotated classes below, all serialized with
 * JsonUtils.ToJson.
 */
using Common.Log;
using Newtonsoft.Json;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Utilities;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using SI.ControllerNetworkLayer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ControllerLib
{
    public class ControlBase : AbstractService<ControlBase>
    {
        /// <summary>
        /// typeInt picks the route family: exactly 1 gives the /screen/ path, and any other value,
        /// including the default 0 and negatives, gives the /device/ path. The five getters after
        /// this one follow the same rule.
        /// </summary>
        public string GetABLEnUrl(int typeInt = 0)
        {
            if (typeInt == 1)
                return @"/api/v1/screen/processing/imagequality/abl/enable";
            else
                return @"/api/v1/device/processing/imagequality/abl/enable";
        }


        public string GetEDEEnUrl(int typeInt = 0)
        {
            if (typeInt == 1)
                return @"/api/v1/screen/processing/imagequality/ede/enable";
            else
                return @"/api/v1/device/processing/imagequality/ede/enable";
        }

        public string GetItmoEnUrl(int typeInt = 0)
        {
            if (typeInt == 1)
                return @"/api/v1/screen/processing/imagequality/itmo/enable";
            else
                return @"/api/v1/device/processing/imagequality/itmo/enable";
        }

        public string GetEDEGainEnUrl(int typeInt = 0)
        {
            if (typeInt == 1)
                return @"/api/v1/screen/processing/imagequality/ede/gain";
            else
                return @"/api/v1/device/processing/imagequality/ede/gain";
        }

        public string GetABLMessUrl(int typeInt = 0)
        {
            if (typeInt == 1)
                return @"/api/v1/screen/processing/imagequality/abl/measurement";
            else
                return @"/api/v1/device/processing/imagequality/abl/measurement";
        }

        public string GetABLCoefUrl(int typeInt = 0)
        {
            if (typeInt == 1)
                return @"/api/v1/screen/processing/imagequality/abl/coefficient";
            else
                return @"/api/v1/device/processing/imagequality/abl/coefficient";
        }

        /// <summary>
        /// Unlike the image-quality getters, this and the gamma getter take no selector and always
        /// return a /device/ path.
        /// </summary>
        public string GetFrameUrl()
        {
            return @"/api/v1/device/correctionop/cabinets/testvsyncvalue";
        }

        public string GetGamamUrl()
        {
            return @"/api/v1/device/cabinet/gamma";
        }

        /// <summary>
        /// Produces a one-key object whose key is "enable", e.g. true becomes an object with enable
        /// set to true.
        /// </summary>
        public string GetEnJsonStr(bool enable)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["enable"] = enable;
            return JsonUtils.ToJson(dic);
        }

        public string GetGainJsonStr(int gain)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["gain"] = gain;
            return JsonUtils.ToJson(dic);
        }

        /// <summary>
        /// Uses the key "value", the same key as GetDoublevalueJsonStr; only the numeric type of
        /// the value differs.
        /// </summary>
        public string GetMeasureJsonStr(int data)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["value"] = data;
            return JsonUtils.ToJson(dic);
        }

        public string GetABLCoefJsonStr(int maxLum, int peakLum)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["maxLum"] = maxLum;
            dic["peakLum"] = peakLum;
            return JsonUtils.ToJson(dic);
        }

        public string GetDoublevalueJsonStr(double data)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["value"] = data;
            return JsonUtils.ToJson(dic);
        }

        /// <summary>
        /// The mode is fixed at 2, so every call produces the same body.
        /// </summary>
        public string GetModeJsonStr()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["mode"] = 2;
            return JsonUtils.ToJson(dic);
        }

        /// <summary>
        /// With the defaults, the body carries type 3 and value 2.35; idList is stored as given, so
        /// a null list is passed to the serializer unchanged.
        /// </summary>
        public string GetGamamJsonStr(List<ulong> idList, float gamma = 2.35F, int gammatype = 3)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["idList"] = idList;
            dic["type"] = gammatype;
            dic["value"] = gamma;
            return JsonUtils.ToJson(dic);
        }

        /// <summary>
        /// Unlike the other two send methods, any exception here is caught and logged, so a thrown
        /// failure and a false result from SetControlURL both come back as Error.
        /// </summary>
        public PackageResult SendURLData(string jsonStr, string url)
        {
            try
            {
                // Testing for null and empty first keeps the [0] index below from throwing.
                if (null == SelectedEquipmentManager.Instance.SelectedEquipmentList || SelectedEquipmentManager.Instance.SelectedEquipmentList.Count == 0)
                {
                    return PackageResult.ParameterError;
                }
                bool succeeded = XxControllerCabinetController.Instance.SetControlURL(SelectedEquipmentManager.Instance.SelectedEquipmentList[0].IpAddress, jsonStr, url);
                return succeeded ? PackageResult.Success : PackageResult.Error;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(new MsgInfo() { Content = $"SendURLData: {e.Message}" });
                return PackageResult.Error;
            }
        }

        /// <summary>
        /// The fetched object is discarded; the result only reports whether a non-null value came
        /// back. There is no try/catch here, so exceptions from RequestGet reach the caller.
        /// </summary>
        public PackageResult GetURLData(string url)
        {
            if (null == SelectedEquipmentManager.Instance.SelectedEquipmentList || SelectedEquipmentManager.Instance.SelectedEquipmentList.Count == 0)
            {
                return PackageResult.ParameterError;
            }
            object data = XxControllerCabinetController.Instance.RequestGet<Object>(SelectedEquipmentManager.Instance.SelectedEquipmentList[0].IpAddress, url, 10);
            return null != data ? PackageResult.Success : PackageResult.Error;
        }


        public PackageResult PostURLData(string jsonStr, string url)
        {
            if (null == SelectedEquipmentManager.Instance.SelectedEquipmentList || SelectedEquipmentManager.Instance.SelectedEquipmentList.Count == 0)
            {
                return PackageResult.ParameterError;
            }
            // RequestPost's bool result is mapped directly: true gives Success and false gives
            // Error.
            bool succeeded = XxControllerCabinetController.Instance.RequestPost<Object>(SelectedEquipmentManager.Instance.SelectedEquipmentList[0].IpAddress, url, jsonStr, 10);
            return succeeded ? PackageResult.Success : PackageResult.Error;
        }

        /// <summary>
        /// Each property is written under the JSON key named in its attribute. Editing an attribute
        /// string changes the output, while renaming a C# property does not.
        /// </summary>
        public class RegionRect
        {
            [JsonProperty(PropertyName = "x")]
            public int x { set; get; }
            [JsonProperty(PropertyName = "y")]
            public int y { set; get; }
            [JsonProperty(PropertyName = "width")]
            public int width { set; get; }
            [JsonProperty(PropertyName = "height")]
            public int height { set; get; }
        }

        public class ColorParam
        {
            [JsonProperty(PropertyName = "r")]
            public int r { set; get; }
            [JsonProperty(PropertyName = "g")]
            public int g { set; get; }
            [JsonProperty(PropertyName = "b")]
            public int b { set; get; }
        }

        /// <summary>
        /// Serialized as the body for the multi-region drawing call. Unless set, TimeInternal is
        /// sent as 500 and intervalX and intervalY as 0. The JSON keys are taken verbatim from the
        /// attributes, including "mutliregionrect" and "timeInternal".
        /// </summary>
        public class MXDistributionParam
        {
            [JsonProperty(PropertyName = "regionrect")]
            public RegionRect regionrect { set; get; }
            [JsonProperty(PropertyName = "mutliregionrect")]
            public RegionRect[] mutliregionrect { set; get; }
            [JsonProperty(PropertyName = "singlerect")]
            public RegionRect singlerect { set; get; }
            [JsonProperty(PropertyName = "color")]
            public ColorParam color { set; get; }
            [JsonProperty(PropertyName = "bgcolor")]
            public ColorParam bgColor { set; get; }
            [JsonProperty("timeInternal")]
            public uint TimeInternal { get; set; } = 500;
            [JsonProperty("intervalX")]
            public uint intervalX { get; set; } = 0;
            [JsonProperty("intervalY")]
            public uint intervalY { get; set; } = 0;


        }

        /// <summary>
        /// A false value gives mode 0 and a true value gives mode 11; hwScreenType is 11 in both
        /// cases.
        /// </summary>
        public string GetControlHitScreenEnJsonStr(bool enable)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["mode"] = enable == false ? 0 : 11;
            dic["hwScreenType"] = 11;
            return JsonUtils.ToJson(dic);
        }

        /// <summary>
        /// Only the R, G and B bytes (0 to 255) are sent, so the colour's alpha is dropped; "vg" is
        /// always 0.
        /// </summary>
        public string GetControlHitScreenBackGroundJsonStr(Color color)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["r"] = color.R;
            dic["g"] = color.G;
            dic["b"] = color.B;
            dic["vg"] = 0;
            return JsonUtils.ToJson(dic);
        }

        /// <summary>
        /// Nests three objects under fixed keys. For example, Color.Red with arguments 10, 20, 100
        /// and 50 gives regionrect with x 10, y 20, width 100 and height 50, singlerect with x 0, y
        /// 0, width 1 and height 1, and color with r 255, g 0 and b 0.
        /// </summary>
        public string GetControlHitScreenDrawregionJsonStr(Color color, int regionX, int regionY, int regionWidth, int regionHeight)
        {
            Dictionary<string, Dictionary<string, object>> body = new Dictionary<string, Dictionary<string, object>>();

            Dictionary<string, object> regionRect = new Dictionary<string, object>();
            regionRect["x"] = regionX;
            regionRect["y"] = regionY;
            regionRect["width"] = regionWidth;
            regionRect["height"] = regionHeight;

            // singlerect is always the 1x1 rectangle at the origin, whatever the arguments.
            Dictionary<string, object> singleRect = new Dictionary<string, object>();
            singleRect["x"] = 0;
            singleRect["y"] = 0;
            singleRect["width"] = 1;
            singleRect["height"] = 1;

            Dictionary<string, object> rgb = new Dictionary<string, object>();
            rgb["r"] = color.R;
            rgb["g"] = color.G;
            rgb["b"] = color.B;


            body["regionrect"] = regionRect;
            body["singlerect"] = singleRect;
            body["color"] = rgb;

            return JsonUtils.ToJson(body);
        }

        /// <summary>
        /// A typed counterpart of the single-region builder. It adds bgcolor and the multi-region
        /// array, and the class defaults also add timeInternal 500 and intervalX and intervalY of
        /// 0. regionRect is assigned as given, so a null value reaches the serializer unchanged.
        /// </summary>
        public string GetControlHitScreenDrawMutiRegionJsonStr(Color color, Color bgColor, RegionRect regionRect, List<RegionRect> multiRegionRect)
        {
            MXDistributionParam pm = new MXDistributionParam();
            pm.regionrect = regionRect;
            // ToArray snapshots the list, so later changes to the caller's list do not affect this
            // body. A null multiRegionRect throws ArgumentNullException here.
            pm.mutliregionrect = multiRegionRect.ToArray();
            pm.singlerect = new RegionRect() { x = 0, y = 0, width = 1, height = 1 };
            pm.color = new ColorParam() { r = color.R, g = color.G, b = color.B };
            pm.bgColor = new ColorParam() { r = bgColor.R, g = bgColor.G, b = bgColor.B };
            return JsonUtils.ToJson(pm);
        }
    }
}
