// Stand-in for the larger program's selected-equipment list (SI.ControllerMode.Equipment), which
// is not here. IpAddress is "host" or "host:port".
using Nova.SampleFrameWork.Common;
using System.Collections.Generic;

namespace SI.ControllerMode.Equipment
{
    public class EquipmentInfo
    {
        public string IpAddress { get; set; }
    }

    public class SelectedEquipmentManager : AbstractService<SelectedEquipmentManager>
    {
        public List<EquipmentInfo> SelectedEquipmentList { get; set; } = new List<EquipmentInfo>();
    }
}
