/*
 * Counts the free actions an unlicensed copy has used, in a per-user registry value, and tells
 * subscribers whether database actions may run. A valid license from LicenseManager skips the
 * counter entirely. Otherwise checkFreeEnableAndUpdate raises onAllowAction or onDisableAction
 * depending on whether the stored count is below FreeActionsLimitGetter. performFreeAction runs
 * that check, increments the count and raises onReachedDemoLimit once the count reaches the limit.
 * Every read goes through getRegisterCounter, which creates the key and a zero value on first use;
 * the single instance is built lazily by a nested class.
 */
using System;

using Inwentaryzator.Data;

using Microsoft.Win32;

namespace Inwentaryzator.OnlineLicencing {

    public class DemoLimitManager {

        /// <summary>
        /// The counter lives under the current user's hive, so each Windows user account keeps its
        /// own count.
        /// </summary>
        private readonly RegistryKey baseRegistryKey = Registry.CurrentUser;
        private readonly string keyName = "version";
        private readonly string subKey = "Software\\Microsoft\\Net3";

        /// <summary>
        /// Compared with less-than, so with 50 actions are allowed while the stored count is 0
        /// through 49.
        /// </summary>
        public int FreeActionsLimitGetter { get; } = 50;

        private DemoLimitManager () {
        }

        /// <summary>
        /// True only when unlicensed and the count has reached or passed the limit, e.g. count 50
        /// with limit 50.
        /// </summary>
        public bool IsDemoVersionActiveAndFreeActionsDisabled {
            get
            {
                return LicenseManager.Instance.LicenseStatusGetter != LicenseStatus.Valid &&
                       !(getRegisterCounter () < FreeActionsLimitGetter);
            }
        }

        public bool IsDemoVersionAndFreeActionsActive {
            get
            {
                return LicenseManager.Instance.LicenseStatusGetter != LicenseStatus.Valid &&
                       getRegisterCounter () < FreeActionsLimitGetter;
            }
        }

        public static DemoLimitManager Instance => InstanceCreator.instance;

        public event onReachedDemoLimitHandler onReachedDemoLimit;
        public event onAllowActionHandler onAllowAction;
        public event onDisableActionHandler onDisableAction;

        /// <summary>
        /// Raises exactly one of onAllowAction or onDisableAction and returns whether actions are
        /// permitted; it never changes the counter.
        /// </summary>
        public bool checkFreeEnableAndUpdate () {

            if (LicenseManager.Instance.LicenseStatusGetter == LicenseStatus.Valid) {
                allowDBActions ();
                return true;
            }

            if (getRegisterCounter () < FreeActionsLimitGetter) {
                allowDBActions ();
                return true;
            } else {
                disableDBActions ();
                return false;
            }

        }

        /// <summary>
        /// Licensed copies return true without counting. Otherwise the check runs first, then the
        /// counter is bumped: count 49 is allowed, written as 50, re-read as 50 &gt;= 50 and fires
        /// onReachedDemoLimit, so the 50th action still succeeds and the next call returns false.
        /// </summary>
        public bool performFreeAction () {

            if (LicenseManager.Instance.LicenseStatusGetter == LicenseStatus.Valid) 
                return true;

            if (!checkFreeEnableAndUpdate ())
                return false;

            incrementRegisterCounter ();

            if (getRegisterCounter () >= FreeActionsLimitGetter)
                onReachedDemoLimit?.Invoke ();

            return true;

        }

        public int getNumberOfPerformedFreeActions () {
            return getRegisterCounter ();
        }

        private int getRegisterCounter () {

            var regRoot = baseRegistryKey;
            // Falls back to creating the key when opening fails, so a first run leaves the key in
            // place.
            var regkey = regRoot.OpenSubKey (subKey) ?? regRoot.CreateSubKey (subKey);

            int counter;

            try {
                var counterObj = regkey?.GetValue (keyName);
                if (counterObj == null) {
                    // A missing value is written as a zero DWORD and read back, so a fresh profile
                    // starts at 0.
                    regkey.SetValue (keyName, 0, RegistryValueKind.DWord);
                    counterObj = regkey.GetValue (keyName);
                }


                counter = (int) counterObj;
            } catch (Exception) {
                // Any failure here, such as a null key, a non-int value or denied access, is
                // treated as the limit already reached, so free actions are disabled.
                counter = FreeActionsLimitGetter;
            }

            return counter;

        }

        private void incrementRegisterCounter () {

            // Read-modify-write: the new value is one more than what getRegisterCounter returns,
            // including the limit value it substitutes on a read error.
            var number = getRegisterCounter ();
            number++;

            try {
                // CreateSubKey opens the key writable or creates it; write errors are swallowed,
                // so the stored count can stay unchanged.
                baseRegistryKey.CreateSubKey (subKey).SetValue (keyName, number, RegistryValueKind.DWord);
            } catch (Exception) { }

        }

        private void allowDBActions () {
            onAllowAction?.Invoke ();
        }

        private void disableDBActions () {
            onDisableAction?.Invoke ();
        }

        [Serializable]
        public delegate void onAllowActionHandler ();

        [Serializable]
        public delegate void onDisableActionHandler ();

        [Serializable]
        public delegate void onReachedDemoLimitHandler ();

        /// <summary>
        /// Its static constructor creates the single instance the first time Instance is read; the
        /// private constructor keeps other code from making more.
        /// </summary>
        private class InstanceCreator {

            internal static readonly DemoLimitManager instance;

            static InstanceCreator () {
                instance = new DemoLimitManager ();
            }

        }

    }

}
