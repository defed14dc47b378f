/*
 * Checks and records a product's licence state through the eWeb engine, the registry and a
 * Publisher configuration. The constructor loads the engine from the Publisher's DLL path.
 * GetTrialDaysLeft and Validate store an encrypted first-run timestamp under InstallDateKey the
 * first time they run. Validate reads an encrypted serial under RegistryKeyName, and Activate and
 * BuyProduct write it there. Both stored values have the form "<user>payload" and are encrypted
 * with EncDec, and every reader drops everything up to the first ">" before using the rest.
 * Activate and BuyProduct report failures only through message boxes, so a caller learns the
 * outcome by calling Validate again.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BriroTro.Common.eSellerate.Model;
using BriroTro.Common.Security;

namespace BriroTro.Common.eSellerate
{
    /// <summary>
    /// Holds one eWeb engine and one Publisher for its whole lifetime. Every method uses the
    /// Publisher's registry path, so two instances with the same Publisher share stored state.
    /// </summary>
    public class EsellerValidator
    {
        /// <summary>
        /// Extra failure code that Activate's switch matches by casting it to the engine's return
        /// enum; it gets the purchase-failure message there.
        /// </summary>
        private const int PurchaseFailedResult = -536543220;

        /// <summary>
        /// Supplies the registry locations, value names, engine identifiers and trial length; it is
        /// assigned once in the constructor.
        /// </summary>
        readonly Publisher publisher;
        /// <summary>
        /// Used by Validate and Activate; BuyProduct replaces it with a freshly installed engine
        /// that later calls then use.
        /// </summary>
        private eWebControl.eWebSDK eSellerEngine;
        /// <summary>
        /// Fixed prompt for callers to display; it is the same whatever the licence state.
        /// </summary>
        public string GetValidatorText
        {
            get { return @"You have to register this product to be able to use it."; }
        }
        
        /// <summary>
        /// The engine is installed from the parameter before the field is assigned, so a null
        /// publisher throws at publisher.WebDll and nothing is stored.
        /// </summary>
        public EsellerValidator(Publisher publisher)
        {
            eSellerEngine = new eWebControl.eWebSDKClass();
            eSellerEngine.eWeb_InstallEngineFromPath(GetPath(publisher.WebDll));
            this.publisher = publisher;
        }

        /// <summary>
        /// FileInfo resolves a relative name against the process's current directory, so the engine
        /// always gets an absolute path, and that path depends on the working directory at the time
        /// of the call.
        /// </summary>
        private string GetPath(string sFile)
        {
            var fInfo = new FileInfo(sFile);
            return fInfo.FullName;
        }

        /// <summary>
        /// Returns the whole days left in the trial, counted from the stored first-run time.
        /// Example: first run on day D at 15:00 with NumberOfTrialDays 30; on day D+10, D+30 15:00
        /// minus D+10 00:00 is 20 days 15 hours, so the result is 20.
        /// </summary>
        public int GetTrialDaysLeft()
        {
            var identifyStartPos = -1;

            // If the first run is not saved,save it
            var dataItem = RegistryManager.GetSetting(publisher.InstallDateKey, publisher.RegistryPath, "");
            // A missing or empty value counts as the first run. The timestamp is written with the
            // invariant culture so that the same culture can parse it back on any machine locale.
            if (string.IsNullOrEmpty(dataItem))
            {
                var value = EncDec.Encrypt("<" + Environment.UserName + ">" + DateTime.Now.ToString(CultureInfo.InvariantCulture), "PRODUCT_DATE_KEY_PLACEHOLDER");
                RegistryManager.SaveSetting(publisher.InstallDateKey, publisher.RegistryPath, value);                
            }

            // Try to decrypt the registry string
            dataItem = RegistryManager.GetSetting(publisher.InstallDateKey, publisher.RegistryPath, DateTime.Now.ToString(CultureInfo.InvariantCulture));

            // Decryption uses the same key that wrote the value above; a value written by anything
            // else will not decrypt to a date.
            var dataValue = EncDec.Decrypt(dataItem, "PRODUCT_DATE_KEY_PLACEHOLDER");

            // Drops the "<user>" prefix; if there is no ">", the whole decrypted text is parsed as
            // the date.
            identifyStartPos = dataValue.IndexOf(">", StringComparison.Ordinal);
            if (identifyStartPos > -1)
            {
                dataValue = dataValue.Substring(identifyStartPos + 1);
            }

            // Convert.ToDateTime throws a FormatException if the text is not a date in invariant
            // format, and that exception leaves this method.
            var firstRegistryDate = Convert.ToDateTime(dataValue, CultureInfo.InvariantCulture);
            var timeLeft = firstRegistryDate.AddDays(publisher.NumberOfTrialDays) -
                           DateTime.Today;
            // Zero or fewer days left returns 0, so the result is never negative; a trial length
            // of 0 also gives 0 right after the first run.
            return timeLeft.Days <= 0 ? 0 : timeLeft.Days;

        }        

        /// <summary>
        /// Validates the current product activation and
        /// returns true/false depending on the product is activated or not
        /// </summary>
        public bool Validate()
        {
            var identifyStartPos = -1;

            // Reads the registry string
            var serial = RegistryManager.GetSetting(publisher.RegistryKeyName, publisher.RegistryPath, "not registered");

            // If the product is not registered
            if (serial == "not registered")
            {
                // If the first run is not saved,save it
                var dataItem = RegistryManager.GetSetting(publisher.InstallDateKey, publisher.RegistryPath, "");
                // Starts the trial clock the same way GetTrialDaysLeft does, so the first-run time
                // is recorded whichever method runs first.
                if (string.IsNullOrEmpty(dataItem))
                {
                    var newValue = EncDec.Encrypt("<" + Environment.UserName + ">" + DateTime.Now.ToString(CultureInfo.InvariantCulture), "PRODUCT_DATE_KEY_PLACEHOLDER");
                    RegistryManager.SaveSetting(publisher.InstallDateKey, publisher.RegistryPath, newValue);
                }

                // An unregistered product always returns false here; whether its trial is still
                // running is left to GetTrialDaysLeft.
                return false;
            }
            else
            {
                // try to decrypt the serial number
                serial = EncDec.Decrypt(serial, "SERIAL_KEY_PLACEHOLDER");

                // Drops the "<user>" prefix that Activate and BuyProduct add before encrypting.
                identifyStartPos = serial.IndexOf(">", StringComparison.Ordinal);
                if (identifyStartPos > -1)
                {
                    serial = serial.Substring(identifyStartPos + 1);
                }

                // valisates the serial number
                var lvalidation_Result = eSellerEngine.eWeb_ValidateSerialNumber(serial, string.Empty,
                                                                                 string.Empty, publisher.SerialKey);
                // Only a positive engine result counts as registered; zero and negative results
                // return false.
                return lvalidation_Result > 0;                
            }
        }

        /// <summary>
        /// Activates a product
        /// </summary>
        /// <param name="serialNumber">Serialnumber to activate</param>
        public void Activate(string serialNumber)
        {
            // The user's input is standardized by the engine before any check, and this
            // standardized form is what gets stored.
            var serial = eSellerEngine.eWeb_StandardizeSerialNumber(serialNumber);

            // check the entered serial number
            var validation_Result = eSellerEngine.eWeb_ValidateSerialNumber(serial, "", "", publisher.SerialKey);
            // When the offline check is not positive, its result goes unchanged to the
            // save-or-report step below.
            if (validation_Result > 0)
            {
                // check whether the serialnubmer is on the activation list
                validation_Result = eSellerEngine.eWeb_ValidateActivation(publisher.PublisherId, publisher.ActivationId,
                                                                          serial);
                // A negative result sends the serial to online activation; otherwise the date of
                // its earlier activation decides what happens.
                if (validation_Result < 0)
                {
                    // if not,then try to activate the serialnumber
                    validation_Result = eSellerEngine.eWeb_ActivateSerialNumber(publisher.PublisherId, publisher.ActivationId,
                                                                                serial, false);
                }
                else
                {
                    // when the activation number was found in the database,then check whether there is
                    // a trial period that has elapsed yet
                    var identifyActivatestartpos = eSellerEngine.eWeb_DateActivation(publisher.PublisherId,
                                                                                     publisher.ActivationId, serial);

                    // Example: activated on engine day 1000 with 30 trial days, activation is
                    // retried while today is below 1030; from day 1030 on, the ValidateActivation
                    // result is kept as it is.
                    if (identifyActivatestartpos + publisher.NumberOfTrialDays >
                        eSellerEngine.eWeb_Today())
                    {
                        // when there a less days passed then the trial num of days, then do the activation
                        validation_Result = eSellerEngine.eWeb_ActivateSerialNumber(publisher.PublisherId,
                                                                                    publisher.ActivationId,
                                                                                    serial,
                                                                                    false);
                    }
                }
            }

            // if it can be activated,
            if (validation_Result >= 0)
            {
                // save it in the registry
                serial = EncDec.Encrypt("<" + Environment.UserName + ">" + serial, "SERIAL_KEY_PLACEHOLDER");
                // The stored format matches what Validate decrypts with the serial key and strips
                // at ">".
                RegistryManager.SaveSetting(publisher.RegistryKeyName, publisher.RegistryPath, serial);
            }
            else
            {
                // A negative code is cast to the engine enum to choose the message; codes not
                // listed fall to the default message.
                var activationResult = (eWebControl.eWebReturnValues)validation_Result;
                switch (activationResult)
                {
                     case eWebControl.eWebReturnValues.eWeb_InvalidPublisherId :
                        MessageBox.Show(string.Format("Product activation for {0} failed.  Please contact the makers of {0} for further information.)", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_InvalidSerialNumber :
                        MessageBox.Show(string.Format("Product activation for {0} failed.  Our server may not have finished processing your order yet. Please recheck your serial number and try again in a few minutes.)", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_InvalidSerialNumber_NotNumeric:
                        MessageBox.Show(string.Format("Product activation for {0} failed.  Please contact the makers of {0} for further information.)", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_InvalidSerialNumber_CheckSumFailed:
                        MessageBox.Show(string.Format("Product activation for {0} failed.  Please contact the makers of {0} for further information.)", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_CantlogIn :
                        MessageBox.Show(string.Format("Product activation for {0} failed.  Please contact the makers of {0} for further information.)", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_SerialNumberAlreadyUsed :
                        MessageBox.Show(string.Format("Product activation for {0} failed.  {0} has already been registered on another computer. Please contact the makers of {0} for further information.", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_TaskInProgress :
                        MessageBox.Show(string.Format("Product activation for {0} failed.  {0} has already been registered on another computer. Please contact the makers of {0} for further information.\\n\\n(Error = -25009)", publisher.ProductName), @"Error");
                        break;
                    // The class constant can be used as a case label because a constant int cast
                    // to the enum type is itself a constant.
                    case (eWebControl.eWebReturnValues)PurchaseFailedResult :
                        MessageBox.Show(string.Format("Purchase not sucessfull . Please contact the makers of {0} for further information.)", publisher.ProductName), @"Error");
                        break;
                    default:
                        MessageBox.Show(string.Format("Product activation for {0} failed. An unknown error occured.  Please contact the makers of {0} for further information.", publisher.ProductName), @"Error");
                        break;
                }
            }
        }

        /// <summary>
        /// Start a browser for a buy
        /// </summary>
        public void BuyProduct()
        {
            // Installs the eA_WebSDK dll   
            eSellerEngine = new eWebControl.eWebSDKClass();
            // Installs a new engine that replaces the one from the constructor; later Validate and
            // Activate calls use this one.
            eSellerEngine.eWeb_InstallEngineFromPath(GetPath(publisher.WebDll));

            // The purchase call fills this object with the order's items, which are read below.
            var m_Order = new eWebControl.eWebResultDataClass();
            // Preset to failure so that if the call below throws, the failure branch still runs.
            var purchaseResult = eWebControl.eWebReturnValues.eWeb_PurchaseNotSuccessfull;

            // catches an exception when the client cancels the order procedure
            try
            {
                // Any exception is swallowed, so purchaseResult keeps its preset failure value and
                // the matching message is shown.
                purchaseResult = (eWebControl.eWebReturnValues)eSellerEngine.eWeb_Purchase(
                        publisher.EsellerId,
                        publisher.SkuRefNumber,
                        publisher.PreviewCert, // only needed if testing the procedure. Remove or blank for prodution
                        string.Empty,                        // only used if this user is a reseller
                        string.Empty,                        // optional and used for forms with predefined data
                        string.Empty,                        // optional and used for forms with predefined data
                        string.Empty,                        // optional and used for forms with predefined data
                        publisher.ActivationId,
                        string.Empty,                        // optional and used for forms with predefined data         
                        m_Order);
            }
            catch
            {
            }

            // Zero and positive results both count as success; only the first order item, at index
            // 0, is read.
            if (purchaseResult >= 0)
            {
                string m_OrderNo, m_SerialNumber, m_strProductPartOfQty, m_ProductName, m_ProductPrice, m_Unused;
                // Several out arguments share m_Unused and m_OrderNo, so only the last value
                // written to each survives; only m_SerialNumber is used afterwards.
                m_Order.eWeb_GetOrderItemsByIndex(0, out m_OrderNo, out m_ProductName, out m_Unused,
                                                  out m_strProductPartOfQty, out m_SerialNumber, out m_Unused, out m_Unused, out m_ProductPrice,
                                                  out m_OrderNo);

                // A successful purchase with no serial stores nothing and only tells the user the
                // product is not activated.
                if (m_SerialNumber != string.Empty)
                {
                    // The serial from the order is stored as it came back, without the
                    // standardization and checks Activate applies, in the format Validate reads.
                    m_SerialNumber = EncDec.Encrypt("<" + Environment.UserName + ">" + m_SerialNumber, "SERIAL_KEY_PLACEHOLDER");
                    RegistryManager.SaveSetting(publisher.RegistryKeyName, publisher.RegistryPath, m_SerialNumber);
                    MessageBox.Show(string.Format("{0} activated!", publisher.ProductName));
                }
                else
                    MessageBox.Show(@"Product not activated!");

            }
            else
            {
                var activationResult = (eWebControl.eWebReturnValues)purchaseResult;
                // Has the same messages as Activate's switch, plus a case for
                // eWeb_PurchaseNotSuccessfull, but no case for PurchaseFailedResult.
                switch (activationResult)
                {
                    case eWebControl.eWebReturnValues.eWeb_PurchaseNotSuccessfull:
                        MessageBox.Show(string.Format("Purchase not sucessfull . Please contact the makers of {0} for further information.", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_InvalidPublisherId :
                        MessageBox.Show(string.Format("Product activation for {0} failed.  Please contact the makers of {0} for further information.", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_InvalidSerialNumber :
                        MessageBox.Show(string.Format("Product activation for {0} failed.  Our server may not have finished processing your order yet. Please recheck your serial number and try again in a few minutes.", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_InvalidSerialNumber_NotNumeric:
                        MessageBox.Show(string.Format("Product activation for {0} failed.  Please contact the makers of {0} for further information.)", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_InvalidSerialNumber_CheckSumFailed:
                        MessageBox.Show(string.Format("Product activation for {0} failed.  Please contact the makers of {0} for further information.)", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_CantlogIn :
                        MessageBox.Show(string.Format("Product activation for {0} failed.  Please contact the makers of {0} for further information.", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_SerialNumberAlreadyUsed :
                        MessageBox.Show(string.Format("Product activation for {0} failed.  {0} has already been registered on another computer. Please contact the makers of {0} for further information.", publisher.ProductName), @"Error");
                        break;
                    case eWebControl.eWebReturnValues.eWeb_TaskInProgress :
                        MessageBox.Show(string.Format("Product activation for {0} failed.  {0} has already been registered on another computer. Please contact the makers of {0} for further information.", publisher.ProductName), @"Error");
                        break;
                    default:
                        MessageBox.Show(string.Format("Product activation for {0} failed. An unknown error occured.  Please contact the makers of {0} for further information.", publisher.ProductName), @"Error");
                        break;
                }
            }
        }
    }
}
