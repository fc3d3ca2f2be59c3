/*
 * Holds the logged-on user's name, set once when built and read-only after that.
 */
namespace gov.va.med.vbecs.BOL
{
    /// <summary>
    /// A VBECS user
    /// </summary>
    public class VbecsUser
    {
        public VbecsUser(string userName)
        {
            this.UserName = userName;
        }

        public string UserName { get; private set; }
    }
}
