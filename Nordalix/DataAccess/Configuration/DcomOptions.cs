/*
 * Reads and writes a configuration element with three required string attributes, server, userName
 * and password. Each is exposed as a property that goes through the ConfigurationElement indexer,
 * keyed by the matching name constant.
 */
namespace Nordalix.DataAccess.Configuration
{
	using System.Configuration;
    
	/// <summary>
	///  DcomOptions
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
	public class DcomOptions : ConfigurationElement
	{
        
		/// <summary>
		/// Each name constant is both the attribute name in the config file and the indexer key, so
		/// the declaration and the accessors agree only through this one value.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		internal const string ServerPropertyName = "server";
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		internal const string UserNamePropertyName = "userName";
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		internal const string PasswordPropertyName = "password";
        
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		public override bool IsReadOnly()
		{
			// Returning false keeps the setters from throwing on an element the configuration
			// system would otherwise treat as read-only, so values can be replaced at runtime.
			return false;
		}
		
		/// <summary>
		/// Gets or sets the Server.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		[ConfigurationProperty(ServerPropertyName, IsRequired=true)]
		[global::System.ComponentModel.DescriptionAttribute("The Server.")]
		public string Server
		{
			get
			{
				// IsRequired on this attribute makes loading fail when server is missing from the
				// element.
				return ((string)(this[ServerPropertyName]));
			}
			set
			{
				this[ServerPropertyName] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the UserName.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		[ConfigurationProperty(UserNamePropertyName, IsRequired=true)]
		[global::System.ComponentModel.DescriptionAttribute("The UserName.")]
		public string UserName
		{
			get
			{
				return ((string)(this[UserNamePropertyName]));
			}
			set
			{
				this[UserNamePropertyName] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the Password.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		[ConfigurationProperty(PasswordPropertyName, IsRequired=true)]
		[global::System.ComponentModel.DescriptionAttribute("The Password.")]
		public string Password
		{
			get
			{
				return ((string)(this[PasswordPropertyName]));
			}
			set
			{
				// The value is stored as given; nothing here checks or transforms it.
				this[PasswordPropertyName] = value;
			}
		}
	}
}
