/*
 * Two not-found exceptions that derive from BaseException. The entity one carries either a
 * message, which defaults to a fixed text, or an id, and the id constructor passes no message on;
 * EntityId stays null otherwise. UserId is set by no constructor.
 */
namespace ALTEVEL.Common.CustomException
{
    public class NotFoundEntityException : BaseException
    {
        /// <summary>
        /// not found entity id
        /// if no this value,it's optional value.
        /// </summary>
        public long? EntityId { get; internal set; }

        public NotFoundEntityException(string message = "The item you are looking for cannot be found.")
            : base(message)
        {
        }

        public NotFoundEntityException(long entityId)
        {
            EntityId = entityId;
        }
    }

    public class UserNotFoundException : BaseException
    {
        public int UserId { get; set; }

        public UserNotFoundException(string message = "Specified user is not found.") : base(message)
        {
        }
    }
}
