/*
 * Saves edits to a product and may push a name change to the central database. Execute first
 * checks the code for a clash. If a clash is found and a listener is attached, it raises
 * OnProductCodeExists and stops without saving. Otherwise it copies the code, name and unit onto
 * the stored product and saves it. When the license is valid and the name changed, it then starts
 * CbUpdateProductName on a thread.
 */
using Inwentaryzator.Common.ViewDataContainers;
using Inwentaryzator.Data;
using Inwentaryzator.Logic.CentralDataBase.Services;
using Inwentaryzator.Models.CentralDataBase;
using Inwentaryzator.OnlineLicencing;
using Inventories.DataAccess.Entities;

namespace Inwentaryzator.Logic.InventoryServices
{
    public class UpdateProductService
    {
        private readonly ProductVDC productVdc;
        private readonly DBManager dbManager = DBManager.Instance;

        public UpdateProductService(ProductVDC productVdc)
        {
            this.productVdc = productVdc;
        }

        public event OnProductCodeExistsHandler OnProductCodeExists;

        public void Execute()
        {
            bool isCodeChanged = false;

            // A clash only blocks the save when someone subscribes; with no handler the update
            // goes ahead.
            if (dbManager.ProductDb.CheckIfProductCodeAlreadyExists(productVdc.Code, productVdc.Id) != null &&
                OnProductCodeExists != null)
            {
                OnProductCodeExists();
                return;
            }

            Product product = dbManager.ProductDb.GetProductById(productVdc.Id);
            product.Code = productVdc.Code;
            // The flag is set only when the stored name differs from the new one, so it must be
            // computed before the name is overwritten.
            if (!product.Name.Equals(productVdc.Name)) isCodeChanged = true;
            product.Name = productVdc.Name;
            Unit u = dbManager.UnitOperator.GetUnitByShortName(productVdc.UnitShortName);
            // An unknown unit short name leaves the product's current unit as it was.
            if (u != null) product.Unit = u;
            dbManager.ProductDb.AddOrUpdateProduct(product);

            if (LicenseManager.Instance.LicenseStatusGetter == LicenseStatus.Valid &&
                isCodeChanged)
            {
                var rdc = new ProductRDC
                {
                    Code = productVdc.Code,
                    Name = productVdc.Name
                };
                var cds = new CbUpdateProductName(rdc);
                cds.ExecuteOnThread();
            }
        }

        #region Delegates

        public delegate void OnProductCodeExistsHandler();

        #endregion
    }
}
