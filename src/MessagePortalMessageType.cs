/*
 * Enumerates the four message portal message types, numbered implicitly from 0.
 */
namespace RalveZa
{
    public enum MessagePortalMessageType
    {
        GO_TO_STORE,
        PURCHASE_PACK,
        FACEBOOK_CONNECT,
        APP_UPDATE
    }
}
