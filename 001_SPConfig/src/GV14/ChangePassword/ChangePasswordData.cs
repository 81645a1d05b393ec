/*
 * Keeps one shared, lazily created object that holds a password, starting from a fixed default
 * that the change-password window replaces.
 */
namespace SPConfig.GV14.ChangePassword
{
    public class ChangePasswordData
    {
        private static ChangePasswordData changePasswordData;

        private ChangePasswordData()
        {
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards.
        /// </summary>
        public static ChangePasswordData GetObject()
        {
            if (changePasswordData == null)
            {
                changePasswordData = new ChangePasswordData();
            }

            return changePasswordData;
        }

        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }
        private string password = "123456";
    }
}
