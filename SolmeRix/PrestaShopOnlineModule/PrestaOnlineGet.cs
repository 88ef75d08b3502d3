/*
 * Reads customers and paid orders from a shop web API that answers in XML under a prestashop root
 * element. Each getter makes one authorized GET per resource through getXmlFromRequest, loads the
 * reply into an XmlDocument and reads field text from CDATA with getXmlCData. Lists come in two
 * steps: getIdList reads the id attributes of a collection, then the batch getters fetch each id
 * and skip those whose request throws WebException. Orders are filtered against the order-state
 * ids marked paid, fetched once and kept in paidOrderStateIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using System.Web;
using SolmeRix.RESTModule;
using SolmeRix.PrestaShopOnlineModule.DataContainers;
using SolmeRix.Extensions;

namespace SolmeRix.PrestaShopOnlineModule
{
    public class PrestaOnlineGet
    {
        private string prestaUrl;
        private string prestaKey;
        /// <summary>
        /// Absolute XPath prefix for the reply's root; field paths are appended, so customer/email
        /// becomes /prestashop/customer/email.
        /// </summary>
        private static readonly string xmlRootNodeName = "/prestashop/";
        /// <summary>
        /// Ids of order states whose paid field is 1. Null until the first paid-order call fills
        /// it, then reused for the instance's lifetime, so later changes to states are not picked
        /// up.
        /// </summary>
        private List<int> paidOrderStateIds;

        public PrestaOnlineGet(string prestaUrl, string prestaKey)
        {
            // Resources are appended after a slash, e.g. base X and customer 5 give
            // X/api/customers/5.
            this.prestaUrl = prestaUrl + "/api";
            this.prestaKey = prestaKey;
        }

        public List<int> getCustomersIdList()
        {
            return getIdList("customers/customer");
        }

        /// <summary>
        /// Customers are fetched one by one. Ids whose request fails with WebException are dropped,
        /// so the result can be shorter than the input; XML or parse errors are not caught and end
        /// the whole batch.
        /// </summary>
        public List<Customer_Presta> getCustomersData(List<int> customersIds)
        {
            List<Customer_Presta> customers = new List<Customer_Presta>();
            Customer_Presta customer;
            foreach (int singleCustomerId in customersIds)
            {
                try
                {
                    customer = getCustomerData(singleCustomerId);
                    customers.Add(customer);
                }
                catch (WebException)
                {
                    continue;
                }
            }
            return customers;
        }

        public Customer_Presta getCustomerData(int customerId)
        {
            Customer_Presta customer = new Customer_Presta();
            string url = "customers/" + customerId;

            string xmlString = getXmlFromRequest(url);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlString);

            customer.Id = customerId;
            customer.Firstname = getXmlCData(xml, "customer/firstname");
            customer.Lastname = getXmlCData(xml, "customer/lastname");
            customer.Email = getXmlCData(xml, "customer/email");

            // The flags are set to true only on 1 and stay as constructed otherwise. A missing or
            // non-CDATA field gives null, and Int32.Parse then throws.
            if (Int32.Parse(getXmlCData(xml, "customer/active")) == 1)
                customer.Active = true;
            if (Int32.Parse(getXmlCData(xml, "customer/deleted")) == 1)
                customer.Deleted = true;

            return customer;
        }

        public List<int> getOrdersIdList()
        {
            return getIdList("orders/order");
        }

        /// <summary>
        /// Builds Order_Presta objects for the orders that pass getPaidOrderData's filter. Null
        /// results, meaning invalid or unpaid orders, and WebException failures are skipped.
        /// </summary>
        public List<Order_Presta> getPaidOrdersIdList(List<int> ordersIds)
        {
            List<Order_Presta> paidOrders = new List<Order_Presta>();
            // The paid-state set is loaded before the loop, so it is fetched once per instance
            // rather than once per order.
            if (paidOrderStateIds == null)
                paidOrderStateIds = getOrdersStatusIdsWithPaid();
            Order_Presta order = null;

            foreach (int singleOrderId in ordersIds)
            {
                try
                {
                    order = getPaidOrderData(singleOrderId);
                    if (order != null)
                        paidOrders.Add(order);
                }
                catch (WebException)
                {
                    continue;
                }
            }
            return paidOrders;
        }

        public Order_Presta getPaidOrderData(int orderId)
        {
            Order_Presta order = null;
            if (paidOrderStateIds == null)
                paidOrderStateIds = getOrdersStatusIdsWithPaid();
            string url = "orders/" + orderId;

            string xmlString = getXmlFromRequest(url);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlString);

            // An order is kept only when valid is 1 and current_state is a paid state. For
            // example, with paid states {2, 11} an order in state 11 is returned, and one in state
            // 3 gives null.
            if (Int32.Parse(getXmlCData(xml, "order/valid")) == 1 && paidOrderStateIds.Contains(Int32.Parse(getXmlCData(xml, "order/current_state"))))
            {
                order = new Order_Presta();
                order.Id = orderId;
                // DateTime.Parse reads date_add with the current culture.
                order.DateAdd = DateTime.Parse(getXmlCData(xml, "order/date_add"));
                order.Reference = getXmlCData(xml, "order/reference");
                order.TotalProducts = getXmlCData(xml, "order/total_products").ParseDecimalWithPointOrComma();
                order.CustomerId = Int32.Parse(getXmlCData(xml, "order/id_customer"));
            }

            return order;
        }

        private List<int> getOrdersStatusIdsWithPaid()
        {
            // One request is made per order state. States whose request throws WebException are
            // left out, so orders in those states count as unpaid.
            List<int> orderStateIds = getIdList("order_states/order_state");
            List<int> orderStateIdsPaid = new List<int>();
            string xmlString;
            XmlDocument xml;

            foreach (int singleOrderStateId in orderStateIds)
            {
                try
                {
                    string url = "order_states/" + singleOrderStateId;

                    xmlString = getXmlFromRequest(url);
                    xml = new XmlDocument();
                    xml.LoadXml(xmlString);

                    if (Int32.Parse(getXmlCData(xml, "order_state/paid")) == 1)
                        orderStateIdsPaid.Add(singleOrderStateId);
                }
                catch (WebException)
                {
                    continue;
                }
            }

            return orderStateIdsPaid;
        }

        private List<int> getIdList(string nodePath)
        {
            List<int> idsAll = new List<int>();

            // The request path is the part up to the first slash: orders/order requests orders,
            // then selects /prestashop/orders/order. A path without a slash makes Substring throw.
            string url = nodePath.Substring(0, nodePath.IndexOf('/'));
            string xmlString = getXmlFromRequest(url);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlString);

            XmlNodeList nodes = xml.SelectNodes(xmlRootNodeName + nodePath);
            string idCurrent;
            foreach (XmlNode singleNode in nodes)
            {
                // Every listed node needs an integer id attribute; a node without one throws
                // NullReferenceException.
                idCurrent = singleNode.Attributes["id"].Value;
                idsAll.Add(Int32.Parse(idCurrent));
            }

            return idsAll;
        }

        private string getXmlFromRequest(string extendedUrl)
        {
            // A fresh request is built per call, with the key as user name and an empty password,
            // so its default 10-second timeout applies.
            RESTRequest request = new RESTRequest(this.prestaUrl, this.prestaKey, "");
            return request.requestByAuthorizedGET(extendedUrl);
        }

        private string getXmlCData(XmlDocument xml, string xpath)
        {
            string sRet = null;
            XmlNode node = xml.SelectSingleNode(xmlRootNodeName + xpath);
            // Only a first child that is a CDATA section counts; plain text or a missing node
            // yields null. For example, <reference><![CDATA[ABC]]></reference> gives ABC.
            if (node != null && node.HasChildNodes && node.ChildNodes[0] is XmlCDataSection)
            {
                sRet = ((XmlCDataSection)node.ChildNodes[0]).Data;
            }
            return sRet;
        }
    }
}
