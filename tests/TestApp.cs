/*
 * Test double for IMvaAppInfo that holds an application user model id and a name, both fixed at
 * construction.
 */
using MvaAppApiShared.Info;

namespace MvaAppNetFrameworkShared.Tests
{
    public class TestApp : IMvaAppInfo
    {
        /// <summary>
        /// Neither argument is checked, so null or empty values are stored unchanged.
        /// </summary>
        public TestApp(string applicationUserModelId, string applicationName)
        {
            ApplicationUserModelId = applicationUserModelId;
            ApplicationName = applicationName;
        }

        public string ApplicationUserModelId { get; }

        public string ApplicationName { get; }
    }
}
