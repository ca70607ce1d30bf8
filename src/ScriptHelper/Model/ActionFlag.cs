/*
 * Plain record pairing device ID, player code and an action name.
 */
namespace NewBean
{
    public class ActionFlag
    {
        public string DeviceID;
        public string OnlyCode;
        public string Action;
    }

}
