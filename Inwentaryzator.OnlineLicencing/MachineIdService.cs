/*
 * Builds a licensing machine identifier from WMI hardware data, with a stored random key as
 * fallback. GetMachineId first tries a physical disk serial from GetHdSerial. If that is empty and
 * WMI gave no disk-serial entry, it reuses or creates and saves an encrypted "name::guid" key in
 * the licence database; otherwise it falls back to disk, processor or baseboard values from
 * GetComputerUniqueDescription. GetHdSerial also records the chosen disk's Model and
 * InterfaceType. OS_Name and GetOsVerInformation read Win32_OperatingSystem, and WMI failures are
 * logged and treated as missing data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Security.Principal;

using Alnefen.Networking;

using Inwentaryzator.Data;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models.Updater;

namespace Inwentaryzator.OnlineLicencing {

    internal class MachineIdService {

        private const string LogTag = "OnlineLicencing.MachineIdService";

        private readonly DBManager _dBManager = DBManager.Instance;
        private readonly LoggerManager _logger = LoggerManager.Instance;

        /// <summary>
        /// Set by GetHdSerial only when a disk serial is found; stays null otherwise.
        /// </summary>
        public string InterfaceType { get; private set; }

        public string Model { get; private set; }

        /// <summary>
        /// Set inside GetMachineId, and used as the first part of a generated key.
        /// </summary>
        public string ComputerName { get; private set; }

        public string GetMachineId () {

            string machineId = null; // klucz z systemu
            string generatedMachineId = null; // wcześniej zapisany wygenerowany klucz, jeżeli system nie udostępnia klucza
            var popularDictionary = default (Dictionary<string, string>); // problem z systemami wirtualnymi (klucz ten sam dla wirtualki i hosta) lub OS może zmienia się Id kart itd. Nieważne które z 3ch urządzeń fizycznych pobierzemy i tak id nie będzie się zmieniało

            try {
                // A WMI failure leaves the dictionary null, which later sends control to the
                // generated-key branch.
                popularDictionary = GetComputerUniqueDescription (true);
            } catch (Exception e) {
                _logger.logAppMainException (e);
                _logger.logAppMainError ("GetComputerUniqueDescription");
            }

            try {
                ComputerName = Environment.MachineName;
                // Read before the disk serial is known, because the fallback branch below needs
                // it.
                generatedMachineId = _dBManager.LicenceDb.GetGeneratedComputerId ();
            } catch (Exception e) {
                _logger.logAppMainException (e);
                _logger.logAppMainError ("GetGeneratedComputerId||EnvMName");
            }

            try {
                machineId = GetHdSerial ();
            } catch (Exception e) {
                _logger.logAppMainException (e);
                _logger.logAppMainError ("Nie wygenerowano numeru identyfikacyjnego sprzętu");
            }

            // GetHdSerial falls back to a model and device id string, so this is empty only when
            // no non-USB disk was listed or the call threw.
            if (!string.IsNullOrEmpty (machineId) && !string.IsNullOrWhiteSpace (machineId)) //got HDD ID
                return machineId;

            // Only when no disk description is available (WMI answered nothing, as under Mono, where
            // only the user name is there) is the generated key used, so its value stays stable
            // across runs once saved.
            if (popularDictionary == null || !popularDictionary.ContainsKey ("Win32_DiskDrive_SerialNumber")) {
                // Reusing the saved key keeps the identifier the same across runs; a new one is
                // made only when none is stored.
                if (!string.IsNullOrEmpty (generatedMachineId) && !string.IsNullOrWhiteSpace (generatedMachineId))
                    return generatedMachineId;
                else {
                    // The GUID makes the key unique per installation; it is encrypted before being
                    // logged, saved and returned.
                    var result = $"{ComputerName}::{Guid.NewGuid ()}";
                    machineId = result = CyptFunctions.EncryptString (result);
                    _logger.logTrace ("Klucz dla komputera: " + result);
                    // Saved so later calls take the reuse branch above and return this same key.
                    _dBManager.LicenceDb.SaveGeneratedComputerId (machineId);
                    return machineId;
                }
            }

            // Priority is disk serial, then processor id, then baseboard serial, all with spaces
            // removed. If all three are empty, machineId keeps what GetHdSerial returned.
            if (!string.IsNullOrEmpty (popularDictionary["Win32_DiskDrive_SerialNumber"]))
                machineId = popularDictionary["Win32_DiskDrive_SerialNumber"];
            else if (!string.IsNullOrEmpty (popularDictionary["Win32_Processor_ProcessorId"]))
                machineId = popularDictionary["Win32_Processor_ProcessorId"];
            else if (!string.IsNullOrEmpty (popularDictionary["Win32_BaseBoard_SerialNumber"]))
                machineId = popularDictionary["Win32_BaseBoard_SerialNumber"];

            return machineId;

        }

        /// <summary>
        /// Joins "Caption - OSArchitecture" for each Win32_OperatingSystem instance, one per line;
        /// on error it returns a fixed error text instead.
        /// </summary>
        public string OS_Name () {
            var returnValue = "";

            try {

                using (var searcher = new ManagementObjectSearcher ("SELECT * FROM Win32_OperatingSystem")) {
                    foreach (var result in searcher.Get ()) {
                        if (returnValue.Length > 0) returnValue += Environment.NewLine;
                        returnValue += $"{result["Caption"]} - {result["OSArchitecture"]}";
                    }
                }
            } catch (Exception e) {
                _logger.logAppMainException (e);
                _logger.logAppMainError ("Win32_OperatingSystem");
                returnValue = "error get osVersion";
            }

            return returnValue;

        }

        /// <summary>
        /// Copies five Win32_OperatingSystem properties into OsVerInformation and logs every
        /// property name and value. Fields not found keep their defaults, and on error the partly
        /// filled object is returned.
        /// </summary>
        public OsVerInformation GetOsVerInformation () {

            var returnValue = new OsVerInformation ();

            try {
                using (var searcher = new ManagementObjectSearcher ("SELECT * FROM Win32_OperatingSystem")) {
                    foreach (ManagementBaseObject result in searcher.Get ())
                        foreach (PropertyData PC in result.Properties) {
                            _logger.trace (LoggerChannels.Info,
                                           $"{PC.Name}::{PC.Value}");

                            switch (PC.Name) {
                                case "Caption":
                                    // string.Format turns a null WMI value into an empty string
                                    // instead of throwing.
                                    returnValue.Caption = string.Format ("{0}", PC.Value);
                                    break;
                                case "Version":
                                    returnValue.Version = string.Format ("{0}", PC.Value);
                                    break;
                                case "OSType":
                                    returnValue.OsType = string.Format ("{0}", PC.Value);
                                    break;
                                case "OSArchitecture":
                                    returnValue.OsArchitecture = string.Format ("{0}", PC.Value);
                                    break;
                                case "BuildNumber":
                                    returnValue.BuildNumber = string.Format ("{0}", PC.Value);
                                    break;
                            }

                        }
                }
            } catch (Exception e) {
                _logger.logAppMainException (e);
                _logger.logAppMainError ("Win32_OperatingSystem");
            }

            return returnValue;

        }

        /// <summary>
        /// Works in two passes: first lists non-USB disks from Win32_DiskDrive, then matches each
        /// to Win32_PhysicalMedia by Tag equal to DeviceID and returns the first usable serial.
        /// Without a match it returns each disk's model and device id joined, with dots and
        /// backslashes removed.
        /// </summary>
        private string GetHdSerial () {

            string returnValue = "";
            ArrayList hdCollection = new ArrayList ();
            ManagementObjectSearcher mgs;

            #region get hds

            try {
                mgs = new ManagementObjectSearcher ("SELECT * FROM Win32_DiskDrive");
                foreach (ManagementObject current in mgs.Get ()) {
                    // USB disks are skipped, so a removable drive is not used as the identifier.
                    if (current["InterfaceType"].ToString ().Equals ("USB")) continue;

                    hdCollection.Add (new HardDrive {
                        Model = current["Model"].ToString (),
                        Type = current["InterfaceType"].ToString (),
                        DeviceId = current["DeviceID"].ToString ()
                    });
                }
            } catch (Exception e) {
                _logger.logAppMainException (e);
                _logger.logAppMainError ("Win32_DiskDrive");
            }

            #endregion

            #region get serial nos

            try {
                mgs = new ManagementObjectSearcher ("SELECT * FROM Win32_PhysicalMedia");

                foreach (HardDrive @dls in hdCollection) {
                    // The physical-media query is re-enumerated for each disk, and disks are tried
                    // in Win32_DiskDrive order.
                    foreach (ManagementObject queryObj in mgs.Get ()) {

                        if (queryObj["Tag"].ToString () != dls.DeviceId) continue;

                        var serialNumber = queryObj["SerialNumber"];
                        if (serialNumber == null || serialNumber.ToString () == string.Empty) continue;
                        // Serials that are null, empty or start with character 0x1f are passed
                        // over.
                        if (serialNumber.ToString ()[0] == Convert.ToChar (0x1f)) continue;

                        var serial = serialNumber.ToString ().Trim ();
                        InterfaceType = dls.Type;
                        Model = dls.Model;
                        _logger.logTrace (LogTag + " | Odczytany MachineId = " + serial + ", Model: " + Model + ", Interface: " + InterfaceType);
                        // Finding a serial also sets InterfaceType and Model before the early
                        // return.
                        returnValue = serial;

                        return returnValue;

                    }

                }
            } catch (Exception e) {
                _logger.logAppMainException (e);
                _logger.logAppMainError ("Win32_PhysicalMedia");
            }

            #endregion

            #region loggers

            // Reached only when no serial matched. tmp is only logged, while ser becomes the
            // fallback: a disk with model "Model X" and device id \\.\PHYSICALDRIVE0 gives "Model
            // XPHYSICALDRIVE0".
            var tmp = "";
            var i = 1;
            var ser = "";
            foreach (HardDrive hd in hdCollection) {
                tmp += i + ") " + hd.Model + " / " + hd.Type + " / " + hd.DeviceId + " || ";
                i++;
                ser += $"{hd.Model}{hd.DeviceId.Replace (".", "").Replace ("\\", "")}";
            }

            _logger.logTrace (LogTag + " | Brak numeru seryjnego HD! Lista: " + tmp);

            #endregion

            // Nothing has been assigned yet at this point, so the fallback string is used; it is
            // empty when no non-USB disk was listed.
            if (string.IsNullOrEmpty (returnValue) || string.IsNullOrWhiteSpace (returnValue))
                returnValue = ser;

            return returnValue;
        }

        /// <summary>
        ///     Returns Dict where key is HumReadable name, vale is unique identyfire for:
        ///     Win32_BaseBoard, Win32_Processor, Win32_DiskDrive, WindowsUser
        /// </summary>
        /// <param name="addCurrentUserInfo">true for adding WindowsUser</param>
        /// <returns>Dictionary</returns>
        private Dictionary<string, string> GetComputerUniqueDescription (bool addCurrentUserInfo) {

            // Keys are "Class_Property", such as "Win32_Processor_ProcessorId", and values have
            // every space removed.
            var returnValue = new Dictionary<string, string> ();

            var winCollection = new Dictionary<string, List<string>> {
                {
                    "Win32_BaseBoard",
                    new List<string> { "Product", "SerialNumber" }
                }, {
                    "Win32_Processor",
                    new List<string> { "Name", "ProcessorId" }
                }, {
                    "Win32_DiskDrive",
                    new List<string> { "SerialNumber" }
                }
            };

            try {
                foreach (KeyValuePair<string, List<string>> pair in winCollection) {
                    var mbs = new ManagementObjectSearcher ("select * from " + pair.Key);
                    foreach (ManagementObject mo in mbs.Get ())
                        foreach (var s in pair.Value) {
                            try {
                                // Only the first WMI object of each class supplies a value; later
                                // objects with the same key are skipped, so with several disks the
                                // first one's serial wins.
                                if (!returnValue.ContainsKey (pair.Key + "_" + s))
                                    returnValue.Add (pair.Key + "_" + s,
                                                     mo[s].ToString ().Replace (" ", ""));
                            } catch (Exception) {
                                // Reached only when the key was absent, since the presence check
                                // runs first, so this Add does not collide; a null property value
                                // is recorded as empty.
                                returnValue.Add ($"{pair.Key}_{s}", "");
                            }
                        }
                }
            } catch (Exception e) {
                // A query failure stops the remaining classes, but the entries gathered so far are
                // kept.
                _logger.logAppMainException (e);
                _logger.logAppMainError ("GetComputerUniqueDescription enumerate property");
            }

            if (!addCurrentUserInfo)
                return returnValue;

            try {
                var userName = WindowsIdentity.GetCurrent ().Name;
                returnValue.Add ("WindowsUser", userName);
            } catch (Exception e) {
                _logger.logAppMainException (e);
                _logger.logAppMainError ("Add WindowsUser");
            }

            return returnValue;

        }

    }

}
