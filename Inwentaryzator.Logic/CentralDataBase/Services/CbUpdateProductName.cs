/*
 * Checks one product record and sends its new name to the central database, either on the calling
 * thread or on a background thread. Execute returns silently when the record is null, its code or
 * name is null or whitespace, or the code fails the EAN-8/EAN-13 check. Otherwise it calls the
 * shared facade and discards the result.
 */
using System.Threading;
using Inwentaryzator.Common;
using Inwentaryzator.Common.Extensions;
using Inwentaryzator.LoggerModule;
using Inwentaryzator.Models.CentralDataBase;

namespace Inwentaryzator.Logic.CentralDataBase.Services
{
    public class CbUpdateProductName
    {
        private readonly ProductRDC       _productRdc;
        private readonly CentralDbFacade _cb = CentralDbFacade.Instance;

        public CbUpdateProductName(ProductRDC productRdc)
        {
            _productRdc = productRdc;
        }

        public void Execute()
        {
            // Logs the current managed thread id on the CentralDB channel, which shows whether the
            // work ran on the caller's or a worker thread.
            LoggerManager.Instance.info((LoggerChannels)Channels.CentralDB, Thread.CurrentThread.ManagedThreadId.ToString());

            if (_productRdc == null)
            {
                return;
            }

            if (_productRdc.Code.IsNullEmptyWhite() || _productRdc.Name.IsNullEmptyWhite())
            {
                return;
            }

            if (!ToolEan.IsEan8Ean13(_productRdc.Code))
            {
                return;
            }

            _cb.UpdateProductName(_productRdc);
        }

        public void ExecuteOnThread()
        {
            LoggerManager.Instance.info((LoggerChannels)Channels.CentralDB, Thread.CurrentThread.ManagedThreadId.ToString());
            // The background flag keeps this worker from holding the process open; the thread id
            // is logged here and again inside Execute.
            new Thread(() =>
            {
                Execute();
            }) { IsBackground = true }.Start();
        }
    }
}
