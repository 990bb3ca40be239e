using ControllerLib;
using SI.ControllerMode.Equipment;
using Stubs;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // Sends go to the first entry of SelectedEquipmentManager's list, as the tests check,
            // so the selection has to be set before any call.
            ControlBase control = ControlBase.Instance;
            using (DeviceStandIn device = new DeviceStandIn())
            {
                SelectedEquipmentManager.Instance.SelectedEquipmentList = new List<EquipmentInfo>() { new EquipmentInfo() { IpAddress = device.Address } };
                // As the tests check, type 1 picks the /screen/ path, while no argument, 0 or 2
                // pick the /device/ path.
                Console.WriteLine($"ABL on, screen:   {control.SendURLData(control.GetEnJsonStr(true), control.GetABLEnUrl(1))}");
                Console.WriteLine($"EDE off, device:  {control.SendURLData(control.GetEnJsonStr(false), control.GetEDEEnUrl())}");
                Console.WriteLine($"EDE gain:         {control.SendURLData(control.GetGainJsonStr(12), control.GetEDEGainEnUrl())}");
                Console.WriteLine($"ABL measurement:  {control.SendURLData(control.GetMeasureJsonStr(60), control.GetABLMessUrl())}");
                Console.WriteLine($"ABL measurement:  {control.SendURLData(control.GetDoublevalueJsonStr(0.75), control.GetABLMessUrl(1))}");
                Console.WriteLine($"ABL coefficient:  {control.SendURLData(control.GetABLCoefJsonStr(600, 1000), control.GetABLCoefUrl())}");
                Console.WriteLine($"Frame test:       {control.SendURLData(control.GetModeJsonStr(), control.GetFrameUrl())}");
                Console.WriteLine($"Gamma:            {control.SendURLData(control.GetGamamJsonStr(new List<ulong>() { 101, 102 }, 2.2F), control.GetGamamUrl())}");

                // The same rectangle serves both as the outer region and as the only entry of the
                // region list.
                ControlBase.RegionRect region = new ControlBase.RegionRect() { x = 0, y = 0, width = 64, height = 32 };
                Console.WriteLine($"Hit screen on:    {control.GetControlHitScreenEnJsonStr(true)}");
                Console.WriteLine($"Background:       {control.GetControlHitScreenBackGroundJsonStr(Color.Green)}");
                Console.WriteLine($"Region:           {control.GetControlHitScreenDrawregionJsonStr(Color.White, 10, 10, 64, 32)}");
                Console.WriteLine($"Regions:          {control.GetControlHitScreenDrawMutiRegionJsonStr(Color.Red, Color.Black, region, new List<ControlBase.RegionRect>() { region })}");

                Console.WriteLine($"Read EDE gain:    {control.GetURLData(control.GetEDEGainEnUrl())}");
                Console.WriteLine($"Post frame test:  {control.PostURLData(control.GetModeJsonStr(), control.GetFrameUrl())}");
                // Clearing the list leaves nothing to address, and the tests expect ParameterError
                // with no request sent.
                SelectedEquipmentManager.Instance.SelectedEquipmentList.Clear();
                Console.WriteLine($"No selection:     {control.SendURLData(control.GetEnJsonStr(true), control.GetABLEnUrl())}");

                Console.WriteLine("The device got:");
                foreach (DeviceRequest request in device.Requests)
                {
                    Console.WriteLine($"  {request.Method} {request.Path} {request.Body}");
                }
            }
        }
    }
}
