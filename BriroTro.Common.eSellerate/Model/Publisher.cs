/*
 * Mutable settings that configure EsellerValidator: engine and store identifiers, registry
 * locations, trial length, product name and two UI flags. Every property is a plain get/set over a
 * private field with no checks, so null strings or a zero trial length go straight through to the
 * validator. The validator reads WebDll once at construction. It reads RegistryPath,
 * RegistryKeyName and InstallDateKey for storage and the identifiers and SerialKey for engine
 * calls. The Cfu values and the button flags are never read by the validator.
 */
namespace BriroTro.Common.eSellerate.Model
{
    public class Publisher
    {
        /// <summary>
        /// Publisher id given from eSellerate 
        /// </summary>
        private string _strPublisherId;
        /// <summary>
        /// Passed to the activation check and to online activation in Activate.
        /// </summary>
        public string PublisherId
        {
            get { return _strPublisherId; }
            set { _strPublisherId = value; }
        }

        /// <summary>
        /// Sku reference number for the non-upgradable product
        /// </summary>
        private string _strSkuRefNumber;
        public string SkuRefNumber
        {
            get { return _strSkuRefNumber; }
            set { _strSkuRefNumber = value; }
        }

        /// <summary>
        /// Sku reference number for the upgradable product
        /// </summary>
        private string _strCfuSkuRefNumber;
        /// <summary>
        /// Not read by EsellerValidator; BuyProduct uses only SkuRefNumber.
        /// </summary>
        public string CfuSkuRefNumber
        {
            get { return _strCfuSkuRefNumber; }
            set { _strCfuSkuRefNumber = value; }
        }

        /// <summary>
        ///  Certificate for testing purchases for the non-upgradable product
        /// </summary>
        private string _strPreviewCert;
        /// <summary>
        /// Passed as the third argument of the purchase call in BuyProduct.
        /// </summary>
        public string PreviewCert
        {
            get { return _strPreviewCert; }
            set { _strPreviewCert = value; }
        }

        /// <summary>
        ///  Certificate for testing purchases for the upgradable product
        /// </summary>
        private string _strCfuPreviewCert;
        public string CfuPreviewCert
        {
            get { return _strCfuPreviewCert; }
            set { _strCfuPreviewCert = value; }
        }

        /// <summary>
        /// eseller id
        /// </summary>
        private string _strEsellerId;
        /// <summary>
        /// First argument of the purchase call in BuyProduct.
        /// </summary>
        public string EsellerId
        {
            get { return _strEsellerId; }
            set { _strEsellerId = value; }
        }

        /// <summary>
        /// Activation id
        /// </summary>
        private string _strActivationId;
        /// <summary>
        /// Used by both the purchase call and the activation calls.
        /// </summary>
        public string ActivationId
        {
            get { return _strActivationId; }
            set { _strActivationId = value; }
        }

        /// <summary>
        /// Serail key for data validation
        /// </summary>
        private string _strSerialKey;
        /// <summary>
        /// Passed to every serial-number check, in both Validate and Activate.
        /// </summary>
        public string SerialKey
        {
            get { return _strSerialKey; }
            set { _strSerialKey = value; }
        }

        /// <summary>
        /// Registry path for settings
        /// </summary>
        private string _strRegistryPath;
        /// <summary>
        /// Subkey path under the current-user hive, shared by the install date and the serial.
        /// </summary>
        public string RegistryPath
        {
            get { return _strRegistryPath; }
            set { _strRegistryPath = value; }
        }

        /// <summary>
        /// Registry key name for settings
        /// </summary>
        private string _strRegistryKeyName;
        /// <summary>
        /// Value name for the encrypted serial; when it is missing, Validate treats the product as
        /// not registered.
        /// </summary>
        public string RegistryKeyName
        {
            get { return _strRegistryKeyName; }
            set { _strRegistryKeyName = value; }
        }

        /// <summary>
        /// Number of trial days
        /// </summary>
        private int i_NumberOfTrialDays;
        /// <summary>
        /// Added to the first-run date in GetTrialDaysLeft and to the activation day in Activate;
        /// zero or negative values end the trial at once.
        /// </summary>
        public int NumberOfTrialDays
        {
            get { return i_NumberOfTrialDays; }
            set { i_NumberOfTrialDays = value; }
        }

        /// <summary>
        /// Path of the web engine dll
        /// </summary>
        private string _strWebDLL;
        /// <summary>
        /// Resolved against the current directory when the validator is constructed and again in
        /// BuyProduct.
        /// </summary>
        public string WebDll
        {
            get { return _strWebDLL; }
            set { _strWebDLL = value; }
        }

        /// <summary>
        /// First install date key
        /// </summary>
        private string _strInstallDate_Key;
        /// <summary>
        /// Value name for the encrypted first-run timestamp, stored beside the serial under
        /// RegistryPath.
        /// </summary>
        public string InstallDateKey
        {
            get { return _strInstallDate_Key; }
            set { _strInstallDate_Key = value; }
        }

        /// <summary>
        /// Name of the product
        /// </summary>
        private string _strProductName;
        /// <summary>
        /// Inserted into every failure and success message the validator shows.
        /// </summary>
        public string ProductName
        {
            get { return _strProductName; }
            set { _strProductName = value; }
        }

        /// <summary>
        /// show the buy button
        /// </summary>
        private bool _bolBuyEnabled = false;
        /// <summary>
        /// Defaults to false; no method of the validator reads it.
        /// </summary>
        public bool BuyEnabled
        {
            get { return _bolBuyEnabled; }
            set { _bolBuyEnabled = value; }
        }

        /// <summary>
        /// show the enter serialnumber button
        /// </summary>
        private bool _bolEnterSerialnumberEnabled = false;
        /// <summary>
        /// Defaults to false; no method of the validator reads it.
        /// </summary>
        public bool EnterSerialnumberEnabled
        {
            get { return _bolEnterSerialnumberEnabled; }
            set { _bolEnterSerialnumberEnabled = value; }
        }
    }
}
