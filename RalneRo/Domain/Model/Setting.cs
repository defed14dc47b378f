namespace RalneRo.Domain.Model
{
    /// <summary>
    /// One named setting; the value is stored as it was set (serialized), so it reads back as the
    /// same type.
    /// </summary>
    public class Setting
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
