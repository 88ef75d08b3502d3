namespace SolmeRix.PrestaShopOnlineModule.DataContainers
{
    /// <summary>
    /// Plain data holder for a customer, with no behaviour or validation.
    /// </summary>
    public class Customer_Presta
    {
        public int Id { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Email { get; set; }
        public bool Active { get; set; }
        public bool Deleted { get; set; }
    }
}
