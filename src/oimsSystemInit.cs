/*
 * Declares a class whose only constructor does nothing and which holds no state.
 */
namespace IXVOTEC.OIMS.MetadataLib
{
    public class OIMSSystemInit
    {

        public OIMSSystemInit()
        {
        }
    }
}
