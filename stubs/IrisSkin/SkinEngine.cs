// Stand-in for the commercial IrisSkin library (Sunisoft.IrisSkin.SkinEngine, IrisSkin2.dll),
// which no package registry serves. It keeps the serial number and skin file it is given
// and skins nothing: forms keep their plain Windows Forms look.
using System.ComponentModel;

namespace Sunisoft.IrisSkin
{
    public class SkinEngine : Component
    {
        public SkinEngine(Component ownerForm)
        {
        }

        public string SerialNumber { get; set; }

        public string SkinFile { get; set; }
    }
}
