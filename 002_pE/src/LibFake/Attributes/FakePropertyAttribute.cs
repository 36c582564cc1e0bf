namespace pE.LibFake.Attributes
{
    /// <summary>
    /// Describes, as text, the value a generator of sample data gives the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FakePropertyAttribute : Attribute
    {
        public string DefaultValue { get; set; } = "";
        /// <summary>The default value needs a service class to be computed.</summary>
        public bool UseServiceClass { get; set; }
    }
}
