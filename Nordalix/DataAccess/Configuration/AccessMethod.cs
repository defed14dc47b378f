/*
 * Lists the ways data can be reached: web service or DCOM, with zero meaning unset.
 */
namespace Nordalix.DataAccess.Configuration
{
    using System.Configuration;
    
    
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
    public enum AccessMethod
    {
		
        WebService = 1,
        
        Dcom = 2,
        
		Undefined = 0,
    }
}
