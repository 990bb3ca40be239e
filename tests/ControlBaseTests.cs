using ControllerLib;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using Stubs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Xunit;

// The tests share the selected equipment list, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ControllerLib.Tests
{
    public class ControlBaseTests : IDisposable
    {
        private readonly DeviceStandIn device = new DeviceStandIn();
        private readonly ControlBase control = ControlBase.Instance;

        public ControlBaseTests()
        {
            // This replaces whatever selection an earlier test left, including the null list set
            // in the no-selection test.
            Select(device.Address);
        }

        public void Dispose()
        {
            device.Dispose();
        }

        /// <summary>
        /// A new list is assigned on each call rather than the old one changed; with no addresses
        /// the selection becomes an empty list.
        /// </summary>
        private static void Select(params string[] addresses)
        {
            List<EquipmentInfo> list = new List<EquipmentInfo>();
            foreach (string address in addresses)
            {
                list.Add(new EquipmentInfo() { IpAddress = address });
            }
            SelectedEquipmentManager.Instance.SelectedEquipmentList = list;
        }

        // Sends jsonStr to url and checks that the device got exactly that PUT.
        private void AssertSet(string jsonStr, string url, string expectedPath, string expectedBody)
        {
            Assert.Equal(PackageResult.Success, control.SendURLData(jsonStr, url));
            DeviceRequest last = device.Requests[^1];
            // Comparing tuples shows the method, path and body together in one failure message.
            Assert.Equal(("PUT", expectedPath, expectedBody), (last.Method, last.Path, last.Body));
        }

        /// <summary>
        /// Type 1 selects the /screen/ path, while no argument, 2 and 0 all select the /device/
        /// path.
        /// </summary>
        [Fact]
        public void SwitchesGoToScreenLevelForTypeOneAndDeviceLevelOtherwise()
        {
            AssertSet(control.GetEnJsonStr(true), control.GetABLEnUrl(1), "/api/v1/screen/processing/imagequality/abl/enable", "{\"enable\":true}");
            AssertSet(control.GetEnJsonStr(false), control.GetABLEnUrl(), "/api/v1/device/processing/imagequality/abl/enable", "{\"enable\":false}");
            AssertSet(control.GetEnJsonStr(true), control.GetEDEEnUrl(1), "/api/v1/screen/processing/imagequality/ede/enable", "{\"enable\":true}");
            AssertSet(control.GetEnJsonStr(false), control.GetEDEEnUrl(2), "/api/v1/device/processing/imagequality/ede/enable", "{\"enable\":false}");
            AssertSet(control.GetEnJsonStr(true), control.GetItmoEnUrl(1), "/api/v1/screen/processing/imagequality/itmo/enable", "{\"enable\":true}");
            AssertSet(control.GetEnJsonStr(false), control.GetItmoEnUrl(0), "/api/v1/device/processing/imagequality/itmo/enable", "{\"enable\":false}");
        }

        [Fact]
        public void SetsEdeGain()
        {
            // An int gain serializes without a decimal point, giving {"gain":7}.
            AssertSet(control.GetGainJsonStr(7), control.GetEDEGainEnUrl(), "/api/v1/device/processing/imagequality/ede/gain", "{\"gain\":7}");
        }

        [Fact]
        public void SetsAblMeasurementAndCoefficient()
        {
            AssertSet(control.GetMeasureJsonStr(40), control.GetABLMessUrl(1), "/api/v1/screen/processing/imagequality/abl/measurement", "{\"value\":40}");
            // A double uses the same "value" key as the int measurement, so 0.5 is written as 0.5.
            AssertSet(control.GetDoublevalueJsonStr(0.5), control.GetABLMessUrl(), "/api/v1/device/processing/imagequality/abl/measurement", "{\"value\":0.5}");
            AssertSet(control.GetABLCoefJsonStr(800, 1200), control.GetABLCoefUrl(), "/api/v1/device/processing/imagequality/abl/coefficient", "{\"maxLum\":800,\"peakLum\":1200}");
        }

        [Fact]
        public void SetsCabinetFrameTestAndGamma()
        {
            AssertSet(control.GetModeJsonStr(), control.GetFrameUrl(), "/api/v1/device/correctionop/cabinets/testvsyncvalue", "{\"mode\":2}");
            // When only the id list is given, the body also carries type 3 and value 2.35.
            AssertSet(control.GetGamamJsonStr(new List<ulong>() { 3, 9 }), control.GetGamamUrl(), "/api/v1/device/cabinet/gamma", "{\"idList\":[3,9],\"type\":3,\"value\":2.35}");
        }

        [Fact]
        public void BuildsHitScreenBodies()
        {
            Color red = Color.FromArgb(255, 0, 0);
            // True gives mode 11 and false gives mode 0, while hwScreenType is 11 in both.
            Assert.Equal("{\"mode\":11,\"hwScreenType\":11}", control.GetControlHitScreenEnJsonStr(true));
            Assert.Equal("{\"mode\":0,\"hwScreenType\":11}", control.GetControlHitScreenEnJsonStr(false));
            Assert.Equal("{\"r\":255,\"g\":0,\"b\":0,\"vg\":0}", control.GetControlHitScreenBackGroundJsonStr(red));
            // A negative x passes through unchanged, and singlerect is 0,0,1,1 even though no
            // argument sets it.
            Assert.Equal("{\"regionrect\":{\"x\":-1,\"y\":2,\"width\":30,\"height\":40},\"singlerect\":{\"x\":0,\"y\":0,\"width\":1,\"height\":1},\"color\":{\"r\":255,\"g\":0,\"b\":0}}",
                control.GetControlHitScreenDrawregionJsonStr(red, -1, 2, 30, 40));
            ControlBase.RegionRect region = new ControlBase.RegionRect() { x = 1, y = 2, width = 3, height = 4 };
            // Color.Blue becomes bgcolor 0,0,255. timeInternal 500 and both intervals 0 appear
            // although no argument sets them.
            Assert.Equal("{\"regionrect\":{\"x\":1,\"y\":2,\"width\":3,\"height\":4},\"mutliregionrect\":[{\"x\":1,\"y\":2,\"width\":3,\"height\":4}],"
                + "\"singlerect\":{\"x\":0,\"y\":0,\"width\":1,\"height\":1},\"color\":{\"r\":255,\"g\":0,\"b\":0},\"bgcolor\":{\"r\":0,\"g\":0,\"b\":255},"
                + "\"timeInternal\":500,\"intervalX\":0,\"intervalY\":0}",
                control.GetControlHitScreenDrawMutiRegionJsonStr(red, Color.Blue, region, new List<ControlBase.RegionRect>() { region }));
        }

        [Fact]
        public void SendsOnlyToTheFirstSelectedDevice()
        {
            using (DeviceStandIn second = new DeviceStandIn())
            {
                Select(device.Address, second.Address);
                AssertSet(control.GetGainJsonStr(1), control.GetEDEGainEnUrl(1), "/api/v1/screen/processing/imagequality/ede/gain", "{\"gain\":1}");
                Assert.Empty(second.Requests);
            }
        }

        [Fact]
        public void ReturnsParameterErrorWithoutSelectionBeforeAnyRequest()
        {
            // A null list and an empty list are both checked, and PUT, GET and POST must each give
            // ParameterError.
            foreach (List<EquipmentInfo> selection in new[] { null, new List<EquipmentInfo>() })
            {
                SelectedEquipmentManager.Instance.SelectedEquipmentList = selection;
                Assert.Equal(PackageResult.ParameterError, control.SendURLData(control.GetEnJsonStr(true), control.GetABLEnUrl()));
                Assert.Equal(PackageResult.ParameterError, control.GetURLData(control.GetABLEnUrl()));
                Assert.Equal(PackageResult.ParameterError, control.PostURLData(control.GetModeJsonStr(), control.GetFrameUrl()));
            }
            // No request reached the device, so the selection check happens before any HTTP call.
            Assert.Empty(device.Requests);
        }

        [Fact]
        public void ReturnsErrorAndLogsWhenTheDeviceCannotBeReached()
        {
            // The selected device is closed, so nothing listens on its port.
            device.Dispose();
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                Assert.Equal(PackageResult.Error, control.SendURLData(control.GetEnJsonStr(true), control.GetABLEnUrl()));
            }
            finally
            {
                // Restoring in finally keeps later tests writing to the real standard error even
                // when the assert fails.
                Console.SetError(stderr);
            }
            Assert.Contains("SendURLData: ", log.ToString());
        }

        [Fact]
        public void ReadsASettingBackAndReturnsErrorForAnErrorStatus()
        {
            Assert.Equal(PackageResult.Error, control.GetURLData(control.GetEDEGainEnUrl()));
            AssertSet(control.GetGainJsonStr(5), control.GetEDEGainEnUrl(), "/api/v1/device/processing/imagequality/ede/gain", "{\"gain\":5}");
            Assert.Equal(PackageResult.Success, control.GetURLData(control.GetEDEGainEnUrl()));
            DeviceRequest last = device.Requests[^1];
            Assert.Equal(("GET", "/api/v1/device/processing/imagequality/ede/gain"), (last.Method, last.Path));
        }

        [Fact]
        public void PostsToTheSelectedDevice()
        {
            Assert.Equal(PackageResult.Success, control.PostURLData(control.GetModeJsonStr(), control.GetFrameUrl()));
            DeviceRequest last = device.Requests[^1];
            Assert.Equal(("POST", "/api/v1/device/correctionop/cabinets/testvsyncvalue", "{\"mode\":2}"), (last.Method, last.Path, last.Body));
        }
    }
}
