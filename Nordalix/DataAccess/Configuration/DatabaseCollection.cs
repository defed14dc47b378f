using System;
using System.CodeDom.Compiler;
using System.Configuration;
namespace Nordalix.DataAccess.Configuration
{
	[ConfigurationCollection(typeof(Database), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "database")]
	public class DatabaseCollection : ConfigurationElementCollection
	{
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		internal const string DatabasePropertyName = "database";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		public override ConfigurationElementCollectionType CollectionType
		{
			get
			{
				return ConfigurationElementCollectionType.BasicMapAlternate;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		protected override string ElementName
		{
			get
			{
				return DatabasePropertyName;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		protected override bool IsElementName(string elementName)
		{
			return elementName == DatabasePropertyName;
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		protected override Object GetElementKey(ConfigurationElement element)
		{
			return ((Database)(element)).Name;
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		protected override ConfigurationElement CreateNewElement()
		{
			return new Database();
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		public Database this[int index]
		{
			get
			{
				return (Database)BaseGet(index);
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		public Database this[object name]
		{
			get
			{
				return (Database)BaseGet(name);
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		public void Add(Database database)
		{
			BaseAdd(database);
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		public void Remove(Database database)
		{
			BaseRemove(GetElementKey(database));
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		public Database GetItemAt(int index)
		{
			return ((Database)(BaseGet(index)));
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		public Database GetItemByKey(string name)
		{
			return ((Database)(BaseGet(name)));
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
		public override bool IsReadOnly()
		{
			return false;
		}
	}
}
