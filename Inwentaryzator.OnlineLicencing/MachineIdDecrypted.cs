/*
 * Pairs a machine identifier with the date its license stays valid.
 */
using System;

namespace Inwentaryzator.OnlineLicencing {

    internal class MachineIdDecrypted {

        public string MachineId { get; set; }
        public DateTime LicenseValidDate { get; set; }

    }

}
