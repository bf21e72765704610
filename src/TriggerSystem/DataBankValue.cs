namespace RalveZa.TriggerSystem
{
    /// <summary>
    /// An immutable name and value pair used to seed a data bank.
    /// </summary>
    public class DataBankValue
    {
        public DataBankValue(string name, object value)
        {
            this.name = name;
            this.value = value;
        }

        public string name { get; private set; }

        public object value { get; private set; }
    }
}
