/*
 * Keeps the count list view in step with the database. Records added, updated or deleted, whether
 * typed or imported, reach the view through DBManager events mapped to InventoryRecordVdc rows.
 * Deleting asks the user first, and editing updates the product, then the record, then reloads the
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Inventories.DataAccess.Entities;
using Inwentaryzator.Common.ViewDataContainers;
using Inwentaryzator.Data;
using Inwentaryzator.Logic.DataContainerMapping;
using Inwentaryzator.Logic.InventoryServices;
using Inwentaryzator.Models.CustomSettings;
using Inwentaryzator.Presenter.ViewInterfaces;

namespace Inwentaryzator.Presenter.Presenters
{
    /// <summary>
    /// Count list: loads the records, hands on the database's changes to the view, deletes and edits records.
    /// </summary>
    public class InventoryRecordsPresenter : IPresenter
    {
        private readonly IInventoryRecordsView _view;
        private readonly DBManager _dbManager = DBManager.Instance;

        public InventoryRecordsPresenter(IInventoryRecordsView view)
        {
            _view = view;
            _view.SetPresenter(this);
            // Typed and imported additions go to the same view method, which receives only the
            // mapped list.
            _dbManager.onAddInventoryRecords += (list, value) => _view.AddingNewInventoryRecords(Map(list));
            _dbManager.onAddingImportInventoryRecords += (list, value) => _view.AddingNewInventoryRecords(Map(list));
            _dbManager.onUpdateInventoryRecords += (list, value) => _view.UpdatingInventoryRecords(Map(list));
            _dbManager.onUpdateImportInventoryRecords += (list, value) => _view.UpdatingInventoryRecords(Map(list));
            // Deletions pass only record ids, so nothing is mapped.
            _dbManager.onDeleteInventoryRecords += (ids, value) => _view.DeletingInventoryRecords(ids);
            _dbManager.onDeleteAllInventory += () => _view.DeletingAllInventoryRecords();
            // Product changes are mapped to ProductVDC for the view.
            _dbManager.ProductDb.OnUpdateProducts += list => _view.UpdatingProducts(MapViewDataContainersDataEntities.MappingProducts(list));
        }

        public IEnumerable<InventoryRecordVdc> GetInventoryRecordVdcList(bool showOnlyDiff)
        {
            return MapViewDataContainersDataEntities.GetAllInventoryRecordsMapped(showOnlyDiff);
        }

        public CustomColumnSettings GetCustomColumnSettings()
        {
            return _dbManager.GetCustomColumnSettings();
        }

        public void DeleteInventoryRecordById(InventoryRecordVdc inventoryRecordVdc)
        {
            // Nothing is deleted unless the user confirms; the view is not changed here directly.
            if (_view.ShowConfirmationMessageAboutDeleteInventoryRecord())
                _dbManager.deleteInventoryRecord(inventoryRecordVdc.InventoryRecordId);
        }

        public void DeleteInventoryRecordByIdLists(List<InventoryRecordVdc> inventoryRecordVdcList)
        {
            // One confirmation covers the whole selection, passed on as record ids.
            if (_view.ShowConfirmationMessageAboutDeleteInventoryRecord())
                _dbManager.deleteInventoryRecordList(inventoryRecordVdcList.Select(x => x.InventoryRecordId));
        }

        public ProductVDC GetProductVdc(string productCode)
        {
            var product = _dbManager.ProductDb.GetProductByCode(productCode);
            // Null when no product has the code; otherwise a one-item list is mapped and its item
            // returned.
            return product == null ? null : MapViewDataContainersDataEntities.MappingProducts(new List<Product> { product }).First();
        }

        public List<string> GetUnitShortNameList()
        {
            return _dbManager.UnitOperator.GetAllUnits().Select(x => x.ShortName).ToList();
        }

        public void UpdateInventoryRecord(InventoryRecordVdc inventoryRecordVdc, ProductVDC productVdc)
        {
            // The flag is set only if the service raises OnProductCodeExists during Execute,
            // before the flag is checked.
            var codeTaken = false;
            var productService = new UpdateProductService(productVdc);
            productService.OnProductCodeExists += () => codeTaken = true;
            productService.Execute();
            // A taken code stops the edit before the record service runs.
            if (codeTaken)
            {
                _view.ShowMessageAboutExistingProductCode();
                return;
            }
            new UpdateInventoryRecordService(inventoryRecordVdc).Execute();
            // The edit may merge records, which no event reports: the list is loaded anew.
            _view.ClearAllData();
            _view.StateViewOnInit();
        }

        private static List<InventoryRecordVdc> Map(List<InventoryRecord> records)
        {
            return MapViewDataContainersDataEntities.MappingInventoryRecords(records);
        }
    }
}
