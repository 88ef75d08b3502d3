/*
 * Wraps the REST client for the central product database behind one shared instance. Each public
 * call forwards to the client and catches any exception, logs its message and stack trace, and
 * returns a fallback value instead. The fallback is an empty product or false.
 */
using System;
using Inwentaryzator.Common.Extensions;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models.CentralDataBase;
using Alnefen.Networking;

namespace Inwentaryzator.Logic.CentralDataBase
{
    public class CentralDbFacade
    {
        #region SINGLETON

        CentralDbFacade()
        {
        }

        // Private object instantiated with private constructor
        private class InstanceCreator
        {
            /// <summary>
            /// The only instance is built here through the private constructor, so every caller of
            /// Instance shares it and its REST client.
            /// </summary>
            internal static readonly CentralDbFacade Instance = new CentralDbFacade();
        }

        // Public property to provide access to the Instance object
        public static CentralDbFacade Instance => InstanceCreator.Instance;

        #endregion

        private readonly LoggerManager _logger  = LoggerManager.Instance;
        /// <summary>
        /// Built once per facade with the central database URL; since the facade is a single shared
        /// instance, all callers use this one client.
        /// </summary>
        private readonly IRestApi      _restApi = new RestApi(Helpers.UrlCenralDatabase);

        public ProductRDC GetProduct(string productCode)
        {
            try
            {
                return _restApi.GetProduct(productCode);
            }
            catch (Exception e)
            {
                _logger.logTrace("Error getProduct: " + e.Message + ", Stack: " + e.StackTrace);
                // On failure a new, empty ProductRDC is returned rather than null, so callers must
                // inspect its fields to notice the error.
                return new ProductRDC();
            }
        }

        public bool AddProduct(ProductRDC productRdc)
        {
            try
            {

                return _restApi.AddProduct(productRdc);

            }
            catch (Exception e)
            {
                _logger.logTrace("Error addProduct: " + e.Message + ", Stack: " + e.StackTrace);
                // False covers both a call the API rejected and a call that threw.
                return false;
            }
        }

        public bool UpdateProductName(ProductRDC productRdc)
        {
            try
            {
                return _restApi.UpdateProductName(productRdc);
            }
            catch (Exception e)
            {
                _logger.logTrace("Error updateProductName: " + e.Message + ", Stack: " + e.StackTrace);
                return false;
            }
        }

    }
}
