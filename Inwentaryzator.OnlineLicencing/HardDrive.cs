/*
 * Holds one non-USB disk's model, interface type and device id; GetHdSerial fills all of them
 * except SerialNo.
 */
namespace Inwentaryzator.OnlineLicencing {

    internal class HardDrive {

        public string Model { get; set; }
        public string Type { get; set; }
        public string SerialNo { get; set; }
        public string DeviceId { get; set; }

    }

}
