/*
 * Reads and writes Product rows through NHibernate, each method opening its own short-lived
 * session. The main factory serves the local product list, and the second factory is used only for
 * code lookups in ProductCode records. GetAllProducts and AddOrUpdateProduct give products with no
 * unit the default Unit before returning or saving them. After a committed save, the add and
 * update methods raise OnAddProducts or OnUpdateProducts with the affected products, sorted by
 * whether their Id was 0 beforehand.
 */
using Inwentaryzator.Data.Exceptions;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models;
using Inventories.DataAccess.Entities;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Inwentaryzator.Data.DBManagerModules
{
    public class ProductDb
    {
        /// <summary>
        /// Factory for the local product database, used by every method except the ProductCode
        /// branch of GetProductByCode.
        /// </summary>
        private readonly ISessionFactory _sessionFactory;
        /// <summary>
        /// Opened only by GetProductByCode when inProductCode is true, to search ProductCode
        /// records.
        /// </summary>
        private readonly ISessionFactory _sessionFactoryProducts;
        private readonly LoggerManager _logger = LoggerManager.Instance;

        /// <summary>
        /// Subscribers are notified only after a transaction has committed; a null event is skipped
        /// through the null-conditional invoke.
        /// </summary>
        public event OnAddProductsHandler OnAddProducts;
        public event OnUpdateProductsHandler OnUpdateProducts;
        public event OnDeleteProductsHandler OnDeleteProducts;

        public ProductDb(ISessionFactory sessionFactory, ISessionFactory sessionFactoryProducts)
        {
            _sessionFactory = sessionFactory;
            _sessionFactoryProducts = sessionFactoryProducts;
        }

        public List<Product> GetAllProducts()
        {
            List<Product> allProductsList;

            using (var session = _sessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var sessionData = session.Query<Product>();
                // A UnitId below 1 counts as no unit, so these products are repaired before the
                // full list is returned.
                var productsWithoutUnit = sessionData.Where(x => x.UnitId < 1).ToList();
                // FirstOrDefault gives null when no unit is flagged default, and the products are
                // then saved with a null Unit.
                var defaultUnit = session.Query<Unit>().FirstOrDefault(x => x.IsDefault);

                productsWithoutUnit.ToList().ForEach(x =>
                {
                    x.Unit = defaultUnit;
                    session.SaveOrUpdate(x);
                });

                // Commits only when a product was changed; otherwise the transaction is disposed
                // with nothing written.
                if (productsWithoutUnit.Any())
                {
                    transaction.Commit();
                }

                // Runs after the repairs, so the returned products carry the default unit just
                // assigned.
                allProductsList = sessionData.ToList();
            }

            return allProductsList;
        }

        public Product GetProductById(int id)
        {
            Product product;

            using (var session = _sessionFactory.OpenSession())
            {
                // Returns null when no product has this id, and throws if more than one does.
                product = session.Query<Product>().SingleOrDefault(x => x.Id == id);
            }

            return product;
        }

        //получить продукт по кодировке
        public Product GetProductByCode(string codeProduct, bool inProductCode = false)
        {
            Product product = null;

            // The true branch searches ProductCode records in the second database. It projects the
            // first match into a new, unsaved Product holding only Name and Code, with Id left at
            // 0 and Unit null.
            if (inProductCode)
            {
                using (var session = _sessionFactoryProducts.OpenSession())
                {
                    try
                    {
                        var defaultUnit = session.Query<Unit>().FirstOrDefault(x => x.IsDefault);

                        product = session.Query<ProductCode>().Where(x => x.Code.Equals(codeProduct)).Select(p => new Product()
                        {
                            Name = p.Name,
                            Code = p.Code,
                            Unit = null
                        }).FirstOrDefault();
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and not rethrown, so a failed lookup returns null,
                        // just like a code that is not found.
                        _logger.error(LoggerChannels.DBManagerChannel,
                        $"Wyszukanie produktu w kopii centralnej bazy danych: {ex.Message}");
                        _logger.logAppMainException(ex);
                    }
                }
            }
            else
            {
                using (var session = _sessionFactory.OpenSession())
                {
                    try
                    {
                        // Returns the first product with exactly this code, or null.
                        product = session.Query<Product>().FirstOrDefault(x => x.Code.Equals(codeProduct));
                    }
                    catch (Exception ex)
                    {
                        _logger.error(LoggerChannels.DBManagerChannel, $"Wyszukanie produktu na lokalnie utworzonej liście: {ex.Message}");
                        _logger.logAppMainException(ex);
                    }
                }
            }             

            return product;
        }

        /// <summary>
        /// Looks for a different product that already uses this code, skipping skipProductId so an
        /// edited product does not clash with itself. It returns null for no match and the product
        /// for one match. It throws DataBaseConstraintException when two or more products already
        /// share the code.
        /// </summary>
        public Product CheckIfProductCodeAlreadyExists(string code, int skipProductId)
        {
            Product product = null;

            using (var session = _sessionFactory.OpenSession())
            {
                var productList = session.Query<Product>().Where(x => x.Code == code && x.Id != skipProductId).ToList();
                if (productList.Count == 1)
                {
                    product = productList[0];
                }
                else if (productList.Count > 1)
                {
                    throw new DataBaseConstraintException<Product>($"code = {code}");
                }
            }

            return product;
        }

        public bool CheckIfCodeExists(string code)
        {
            bool isExists = false;

            using (ISession session = _sessionFactory.OpenSession())
            {
                isExists = session.Query<Product>().Any(x => x.Code == code);
            }

            return isExists;
        }

        // wyszukanie w bazie danych produktu wg partialnej nazwy
        public IEnumerable<Product> GetProductListByPartialName(string partialProductName)
        {
            IEnumerable<Product> productList;
            using (ISession session = _sessionFactory.OpenSession())
            {
                // The name may contain the text anywhere: "milk" becomes the pattern %milk%. Any %
                // or _ in the input also acts as a LIKE wildcard. At most 100 products are
                // returned.
                productList =
                    session.Query<Product>()
                        .Where(x => SqlMethods.Like(x.Name, string.Format("%{0}%", partialProductName)))
                        .Take(100)
                        .ToList();
            }
            return productList;
        }

        // znajdź listę produktu wg kodu kreskowego
        public IEnumerable<Product> GetProductListByCode(string code)
        {
            IEnumerable<Product> productList;
            using (ISession session = _sessionFactory.OpenSession())
            {
                // Exact code match capped at 100 results; unlike GetProductByCode, every duplicate
                // is returned.
                productList =
                    session.Query<Product>()
                        .Where(x => x.Code.Equals(code))
                        .Take(100)
                        .ToList();
            }
            return productList;
        }

        // wyciągnij listę kodów produktów o długości nie większej niż podana
        public IEnumerable<string> GetCodesListByCodeLength(int length, string partialName = null)
        {
            // A pattern without its own % becomes a prefix match, so "59" turns into "59%". An
            // empty string becomes "%", which matches every code.
            if (partialName != null)
            {
                if (!partialName.Contains("%"))
                {
                    partialName += "%";
                }
            }

            using (ISession session = _sessionFactory.OpenSession())
            {
                // Codes are trimmed before the length test and made distinct, so "123 " and "123"
                // count as one code of length 3.
                var result = session.Query<Product>().Select(x => x.Code.Trim()).Where(x => x.Length <= length).Distinct();

                if (!string.IsNullOrEmpty(partialName))
                {
                    result = result.Where(x => SqlMethods.Like(x, partialName));
                }

                // ToList executes the query before the session is disposed at the end of the using
                // block.
                return result.ToList();
            }
        }
        // dodaj lub edit produktu
        public void AddOrUpdateProduct(Product product)
        {
            using (var session = _sessionFactory.OpenSession())
            {
                using (var transaction = session.BeginTransaction())
                {
                    bool isAddNew = false;

                    // A UnitId below 1 means no unit was chosen, so the default unit is attached
                    // before saving.
                    if (product.UnitId < 1)
                    {
                        product.Unit = session.Query<Unit>().FirstOrDefault(x => x.IsDefault);
                    }

                    // The flag is taken before SaveOrUpdate, because saving can give the product
                    // its generated id.
                    if (product.Id == 0)
                    {
                        isAddNew = true;
                    }
                    session.SaveOrUpdate(product);
                    transaction.Commit();
                    // UnitId is read-only in the mapping: it follows the unit just saved, which listeners read by id.
                    if (product.Unit != null) product.UnitId = product.Unit.Id;

                    // Listeners receive a one-element list, raised after the commit so the product
                    // is already stored.
                    if (isAddNew)
                    {
                        OnAddProducts?.Invoke(new List<Product>() { product });
                    }
                    else
                    {
                        OnUpdateProducts?.Invoke(new List<Product>() { product });
                    }
                }
            }
        }

        public void AddOrUpdateProductsList(List<Product> productsList)
        {
            using (var session = _sessionFactory.OpenSession())
            {
                using (var transaction = session.BeginTransaction())
                {
                    // Lists are split before saving, since saving can replace an Id of 0. A
                    // product with a negative Id is saved but appears in neither event.
                    var addProductsList = productsList.Where(x => x.Id == 0).ToList();
                    var updateProductsList = productsList.Where(x => x.Id > 0).ToList();

                    // All products go through one transaction; if a save throws, Commit is never
                    // reached and the batch is not committed.
                    productsList.ForEach(x =>
                    {
                        session.SaveOrUpdate(x);
                    });

                    transaction.Commit();

                    if (addProductsList.Count > 0)
                    {
                        OnAddProducts?.Invoke(addProductsList);
                    }

                    if (updateProductsList.Count > 0)
                    {
                        OnUpdateProducts?.Invoke(updateProductsList);
                    }
                }
            }
        }

        public void DeleteProductById(int id)
        {
            using (var session = _sessionFactory.OpenSession())
            {
                using (var transaction = session.BeginTransaction())
                {

                }
            }
        }

        /// <summary>
        /// Add and update handlers receive the products themselves; the delete handler is declared
        /// to take ids.
        /// </summary>
        public delegate void OnAddProductsHandler(List<Product> addedList);
        public delegate void OnDeleteProductsHandler(List<int> deletedIdsList);
        public delegate void OnUpdateProductsHandler(List<Product> updatedList);
    }
}
