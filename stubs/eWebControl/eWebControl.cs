// Stand-in for the eSellerate web engine (eWebControl): the licence and billing service.
// It can't be had here: every serial check and activation is refused and every purchase answers unpaid.
using System;

namespace eWebControl
{
    public enum eWebReturnValues
    {
        eWeb_InvalidPublisherId = -25001,
        eWeb_InvalidSerialNumber = -25002,
        eWeb_InvalidSerialNumber_NotNumeric = -25003,
        eWeb_InvalidSerialNumber_CheckSumFailed = -25004,
        eWeb_CantlogIn = -25005,
        eWeb_SerialNumberAlreadyUsed = -25006,
        eWeb_TaskInProgress = -25009,
        eWeb_PurchaseNotSuccessfull = -536543220
    }

    public interface eWebSDK
    {
        int eWeb_InstallEngineFromPath(string path);
        string eWeb_StandardizeSerialNumber(string serialNumber);
        int eWeb_ValidateSerialNumber(string serialNumber, string nameBasedKey, string extraDataKey, string publisherKey);
        int eWeb_ValidateActivation(string publisherId, string activationId, string serialNumber);
        int eWeb_ActivateSerialNumber(string publisherId, string activationId, string serialNumber, bool askUser);
        int eWeb_DateActivation(string publisherId, string activationId, string serialNumber);
        int eWeb_Today();
        int eWeb_Purchase(string esellerId, string skuRefNumber, string previewCertificate, string resellerId, string data1,
                          string data2, string data3, string activationId, string data4, eWebResultDataClass result);
    }

    public class eWebSDKClass : eWebSDK
    {
        private string enginePath;

        public int eWeb_InstallEngineFromPath(string path)
        {
            enginePath = path;
            return 0;
        }

        public string eWeb_StandardizeSerialNumber(string serialNumber)
        {
            return (serialNumber ?? string.Empty).Replace(" ", string.Empty).Trim().ToUpperInvariant();
        }

        public int eWeb_ValidateSerialNumber(string serialNumber, string nameBasedKey, string extraDataKey, string publisherKey)
        {
            // The keys are ignored, so even a well-formed serial is refused here, unlike the real
            // engine, which checks the number against the publisher's keys.
            return (int)eWebReturnValues.eWeb_InvalidSerialNumber;
        }

        public int eWeb_ValidateActivation(string publisherId, string activationId, string serialNumber)
        {
            return (int)eWebReturnValues.eWeb_CantlogIn;
        }

        public int eWeb_ActivateSerialNumber(string publisherId, string activationId, string serialNumber, bool askUser)
        {
            return (int)eWebReturnValues.eWeb_CantlogIn;
        }

        public int eWeb_DateActivation(string publisherId, string activationId, string serialNumber)
        {
            return (int)eWebReturnValues.eWeb_CantlogIn;
        }

        public int eWeb_Today()
        {
            return (DateTime.Today - new DateTime(2000, 1, 1)).Days;
        }

        public int eWeb_Purchase(string esellerId, string skuRefNumber, string previewCertificate, string resellerId, string data1,
                                 string data2, string data3, string activationId, string data4, eWebResultDataClass result)
        {
            return (int)eWebReturnValues.eWeb_PurchaseNotSuccessfull;
        }
    }

    /// <summary>Order lines of a purchase; an unpaid purchase has none, so every field reads empty.</summary>
    public class eWebResultDataClass
    {
        public void eWeb_GetOrderItemsByIndex(int index, out string orderNumber, out string productName, out string skuId,
                                              out string quantity, out string serialNumber, out string unitPrice,
                                              out string discount, out string price, out string orderDate)
        {
            orderNumber = productName = skuId = quantity = serialNumber = unitPrice = discount = price = orderDate = string.Empty;
        }
    }
}
