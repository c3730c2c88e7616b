namespace MODEL
{
    /// <summary>
    /// The group a bill belongs to; EXT_IN is read with the bill and written with it.
    /// </summary>
    public class BILL_GROUP
    {
        public string EXT_IN { get; set; }
    }
}
