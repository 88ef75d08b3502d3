/*
 * Plain data holder for one paid shop order, filled by PrestaOnlineGet.getPaidOrderData from the
 * order XML.
 */
using System;

namespace SolmeRix.PrestaShopOnlineModule.DataContainers
{
    public class Order_Presta
    {
        public int Id { get; set; }
        public DateTime DateAdd { get; set; }
        public decimal TotalProducts { get; set; }
        public string Reference { get; set; }
        public int CustomerId { get; set; }
    }
}
