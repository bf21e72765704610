/*
 * Distinguishes input message data (0) from gesture message data (1).
 */
namespace RalveZa
{
    public enum MessageDataType
    {
        MessageDataInput,
        MessageDataGesture
    }
}
