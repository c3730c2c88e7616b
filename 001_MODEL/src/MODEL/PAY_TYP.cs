namespace MODEL
{
    /// <summary>
    /// A way of payment and the account it is paid into.
    /// </summary>
    public class PAY_TYP
    {
        public int PAY_TYP_ID { get; set; }
        public int ACC_ID { get; set; }
    }
}
