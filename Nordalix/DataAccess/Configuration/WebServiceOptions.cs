/*
 * Configuration element with one required endpointName attribute, read and written through the
 * ConfigurationElement indexer under the EndpointNamePropertyName key.
 */
namespace Nordalix.DataAccess.Configuration
{
    using System.Configuration;
    
    
	/// <summary>
	///  WebServiceOptions
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
	public class WebServiceOptions : ConfigurationElement
	{
        
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		internal const string EndpointNamePropertyName = "endpointName";
        
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		public override bool IsReadOnly()
		{
			// False keeps the setter usable after the configuration system has loaded the element,
			// instead of it throwing as read-only.
			return false;
		}
		
		/// <summary>
		/// Gets or sets the EndpointName.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		[ConfigurationProperty(EndpointNamePropertyName, IsRequired=true)]
		[global::System.ComponentModel.DescriptionAttribute("The EndpointName.")]
		public string EndpointName
		{
			get
			{
				// Loading fails if endpointName is missing, because the property is marked
				// IsRequired.
				return ((string)(this[EndpointNamePropertyName]));
			}
			set
			{
				this[EndpointNamePropertyName] = value;
			}
		}
	}
}
