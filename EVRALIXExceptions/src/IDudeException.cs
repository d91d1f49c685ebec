/*
 * Status code and message shared by the exceptions, where Exception already supplies Message.
 */
namespace EVRALIX.Exceptions
{
    public interface IDudeException
    {
        int Code { get; }
        string Message { get; }
    }
}
