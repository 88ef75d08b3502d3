/*
 * Drives the count input screen. A typed code or name is looked up in the local products, then a
 * local catalogue and the central base. New or edited products are saved, and counted amounts are
 * added to a matching count record. The view calls these methods, and the presenter answers by
 * switching the view's state. Creating a record uses up a free trial action.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Inventories.DataAccess.Entities;
using Inwentaryzator.Common.Extensions;
using Inwentaryzator.Data;
using Inwentaryzator.Logic.CentralDataBase;
using Inwentaryzator.OnlineLicencing;
using Inwentaryzator.Presenter.ViewInterfaces;

namespace Inwentaryzator.Presenter.Presenters
{
    /// <summary>
    /// Count input: finds a product by code or name, adds new products and adds counted amounts to the count.
    /// </summary>
    public class InventoryInputPresenter : IPresenter
    {
        private readonly IInventoryInputView _view;
        private readonly DBManager _dbManager = DBManager.Instance;

        /// <summary>
        /// Registers with the view first, then subscribes to the trial limit so it is shown here
        /// wherever it is reached.
        /// </summary>
        public InventoryInputPresenter(IInventoryInputView view)
        {
            _view = view;
            _view.SetPresenter(this);
            DemoLimitManager.Instance.onReachedDemoLimit += OnReachedDemoLimit;
        }

        /// <summary>
        /// Queried anew on each read.
        /// </summary>
        public List<Unit> UnitTable => _dbManager.UnitOperator.GetAllUnits();

        public string DefaultUnitShortName()
        {
            return _dbManager.UnitOperator.GetDefaultUnitShortName();
        }

        /// <summary>
        /// Settings are read on each call, so a change applies at the next call.
        /// </summary>
        public bool GetCustomPrice2Settings()
        {
            return _dbManager.GetCustomColumnSettings().ShowUnitPrice2;
        }

        public bool GetCustomWarehouseSettings()
        {
            return _dbManager.GetCustomColumnSettings().ShowWhAmount;
        }

        public IEnumerable<Product> GetProductsListByPartialName(string partialName)
        {
            return _dbManager.ProductDb.GetProductListByPartialName(partialName);
        }

        public void ResetView()
        {
            _view.StateOnInputProductCode();
        }

        public void EnableEditProduct()
        {
            _view.StateOnEditProduct();
        }

        public void FindProductByCodeAndName(string code, string name)
        {
            // Trim runs before the empty check, so a code of spaces counts as none.
            code = code.Trim();
            if (code.IsNullEmptyWhite())
            {
                // A name without a code: the product gets a new code.
                if (!name.IsNullEmptyWhite())
                    _view.CreateProductByName(name);
                return;
            }

            _view.StateOnProductFinding();
            var product = _dbManager.ProductDb.GetProductByCode(code);
            if (product != null)
            {
                // The typed name is trimmed and compared by exact case; on a mismatch the user is
                // told, but the stored name stays.
                if (!name.IsNullEmptyWhite() && !name.Trim().Equals(product.Name))
                    _view.ShowMessageOnInconsistentNames(code, product.Name, name);
                // No warehouse amount is passed, so a chosen record supplies its own.
                ShowProduct(product, null);
                return;
            }

            // Not counted here yet: the local catalogue copy, then the central product base, may know its name.
            var productName = _dbManager.ProductDb.GetProductByCode(code, true)?.Name;
            // The central base is asked only when the local lookups give no name.
            if (productName.IsNullEmptyWhite())
                productName = CentralDbFacade.Instance.GetProduct(code)?.Name;
            if (!productName.IsNullEmptyWhite())
            {
                _view.ShowInfoAboutFindingProductNameInCentralBase(code);
                _view.StateOnProductFoundInCentralBase(productName);
            }
            else if (_view.ShowConfirmationMessageOnProductNotFound(code))
                _view.StateOnAddNewProduct();
            else
                _view.StateOnInputProductCode();
        }

        public void SaveProductData(string code, string name, string unitShortName, double unitPrice, double unitPrice2, double warehouseAmount)
        {
            // The trimmed code is both the lookup key and the code of a new product; an existing
            // product is updated in place.
            var product = _dbManager.ProductDb.GetProductByCode(code.Trim()) ?? new Product(code.Trim());
            product.Name = name.Trim();
            product.Unit = _dbManager.UnitOperator.GetUnitByShortName(unitShortName);
            product.UnitPrice = unitPrice;
            product.UnitPrice2 = unitPrice2;
            _dbManager.ProductDb.AddOrUpdateProduct(product);
            // The typed warehouse amount is shown rather than a record's.
            ShowProduct(product, warehouseAmount);
        }

        public void SaveInventory(string code, string amountCounted, string unitPrice, string unitPrice2, string warehouseAmount)
        {
            double amount, price, price2, whAmount;
            // All four boxes must parse, and one bad box saves nothing. With an en-US culture
            // "1,234.5" gives 1234.5, and an empty box gives 0.
            if (!TryParseNumber(amountCounted, out amount) || !TryParseNumber(unitPrice, out price) ||
                !TryParseNumber(unitPrice2, out price2) || !TryParseNumber(warehouseAmount, out whAmount))
            {
                _view.ShowInfoAboutWrongInputNumber(unitPrice, amountCounted);
                return;
            }

            var product = _dbManager.ProductDb.GetProductByCode(code.Trim());
            // A record is reused only for the same product and exactly equal prices, e.g. counting
            // at 4.99 and then at 5.49 makes two records.
            var record = _dbManager.getAllInventoryRecords()
                .FirstOrDefault(x => x.Product.Id == product.Id && x.UnitPrice == price && x.UnitPrice2 == price2);
            if (record == null)
            {
                // Each new record of an unlicensed copy is one free action of the trial.
                if (!DemoLimitManager.Instance.performFreeAction())
                {
                    OnReachedDemoLimit();
                    return;
                }
                record = new InventoryRecord { UnitPrice = price, UnitPrice2 = price2 };
            }

            // The count is opened before the save if it is not open yet.
            if (!_dbManager.getInventoryStatus())
                _dbManager.openInventory();
            record.Product = product;
            // Amounts accumulate, e.g. 3 then 2 gives 5, while the warehouse amount is replaced.
            record.Amount += amount;
            record.WarehauseAmount = whAmount;
            _dbManager.addOrUpdateInventoryRecord(record);
            _view.StateOnInputProductCode();
        }

        /// <summary>
        /// Shows a product with the record to count into; of several records with other prices the user chooses one.
        /// </summary>
        private void ShowProduct(Product product, double? warehouseAmount)
        {
            // Prefers the loaded unit's id and falls back to the stored UnitId.
            var unitId = product.Unit?.Id ?? product.UnitId;
            var records = _dbManager.getAllInventoryRecordsMapped(product.Code);
            if (records.Count == 0)
            {
                // With no record yet, the product's own prices are shown with a counted amount of
                // 0.
                _view.StateOnProductFound(product.Name, unitId, product.UnitPrice, product.UnitPrice2, 0, warehouseAmount);
                return;
            }

            // A single record is taken directly; with several the user picks, and cancelling
            // returns to code input.
            var chosen = records.Count == 1 ? records[0] : null;
            if (chosen == null)
            {
                var selected = _view.ShowChooseInventoryUnitPrice(records);
                if (selected == null)
                {
                    _view.StateOnInputProductCode();
                    return;
                }
                chosen = records.First(x => x.InventoryRecordId == selected.InventoryRecordId);
            }
            // A given warehouse amount wins over the record's own.
            _view.StateOnProductFound(product.Name, unitId, chosen.UnitPrice, chosen.UnitPrice2, chosen.Amount, warehouseAmount ?? chosen.WarehauseAmount);
        }

        /// <summary>
        /// Shared by the trial-limit event and by SaveInventory when a free action is refused.
        /// </summary>
        private void OnReachedDemoLimit()
        {
            _view.ShowInfoAboutReachedLimitDemoVersion();
            _view.StateViewOnDemoVersion();
        }

        /// <summary>
        /// A number as the user's culture writes it; an empty box counts as 0.
        /// </summary>
        private static bool TryParseNumber(string text, out double value)
        {
            // Needed because the empty case returns true without calling TryParse, and the out
            // value must still be set.
            value = 0;
            return text.IsNullEmptyWhite() || double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value);
        }
    }
}
