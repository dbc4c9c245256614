/*
 * Builds one shared parser, reachable through Instance, whose base is given QuareViaCaseSensorType
 * as its only type.
 */
#region

using CyvaVan.Common.DevicesDefinitions.QuareViaCase;

#endregion

namespace CyvaVan.Common.Shared.DataSerialization.QuareViaCase
{
    public class QuareViaCasePathTokenParser : BaseDevicePathTokenParser
    {
        #region Constructors

        private QuareViaCasePathTokenParser()
            : base(allTypes)
        {
        }

        #endregion



        #region Properties
        public static QuareViaCasePathTokenParser Instance { get; private set; }

        #endregion Properties

        #region Fields

        private static readonly System.Type[] allTypes =
        {
            typeof (QuareViaCaseSensorType)
        };

        #endregion

        #region Operations

        static QuareViaCasePathTokenParser()
        {
            // Static field initializers run before this body, so allTypes is already filled when
            // the private constructor passes it to the base.
            Instance = new QuareViaCasePathTokenParser();
        }

        #endregion Operations
    }
}
