using System;
using System.Collections.Generic;
using System.Linq;
using Alnefen.ImportModule.ImportService.Interfaces;

namespace Inwentaryzator.WinFormsGUI.ImportFiles.Common
    {
    public class WizardPagesListExt : List<IWizardPageControl>
        {
        private int _currentPage;

        public bool IsFirstPage
            {
            get { return _currentPage == 0; }
            }

        /// <summary>
        /// True for an empty list only when the position is -1.
        /// </summary>
        public bool IsLastPage
            {
            get { return _currentPage == Count - 1; }
            }

        public bool EnablePage(IWizardPageControl wizardPage)
            {
            // SingleOrDefault throws if the same instance was added twice.
            var page = this.SingleOrDefault(x => x == wizardPage);
            if (page == null)
                return false;
            page.IsEnabled = true;
            return true;
            }

        public bool EnablePage(String wizardPage)
            {
            // Matches the runtime type name without namespace, ignoring case; SingleOrDefault
            // throws if two pages share that name.
            var page = this.SingleOrDefault(x => x.GetType().Name.Equals(wizardPage, StringComparison.OrdinalIgnoreCase));
            if (page == null)
                return false;
            page.IsEnabled = true;
            return true;
            }

        public bool DisablePage(IWizardPageControl wizardPage)
            {
            var page = this.SingleOrDefault(x => x == wizardPage);
            if (page == null)
                return false;
            page.IsEnabled = false;
            return true;
            }

        public bool DisablePage(String wizardPage)
            {
            var page = this.SingleOrDefault(x => x.GetType().Name.Equals(wizardPage, StringComparison.OrdinalIgnoreCase));
            if (page == null)
                return false;
            page.IsEnabled = false;
            return true;
            }

        /// <summary>
        /// Resets the position to the start; returns null on an empty list.
        /// </summary>
        public IWizardPageControl InitialPage()
            {
            _currentPage = 0;
            return this.FirstOrDefault();
            }

        public IWizardPageControl Next()
            {
            if (Count == 0)
                return null;

            // Steps forward until an enabled page is found; running past the end clamps to the
            // last page and returns it even when that page is disabled.
            do
                {
                _currentPage++;
                if (_currentPage >= Count)
                    {
                    _currentPage = Count -1;
                    return this.Last();
                    }
                } while (!this[_currentPage].IsEnabled);
            return this[_currentPage];
            }

        public IWizardPageControl Previous()
            {
            if (Count == 0)
                return null;

            // Steps back until an enabled page is found; reaching index 0 returns the first page
            // whether or not it is enabled.
            do
                {
                _currentPage--;
                if (_currentPage <= 0)
                    {
                    _currentPage = 0;
                    return this.First();
                    }
                } while (!this[_currentPage].IsEnabled);
            return this[_currentPage];
            }
        }
    }
