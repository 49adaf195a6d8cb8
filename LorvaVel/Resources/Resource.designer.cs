// The ids that aapt gave the resources beside this file, as Xamarin.Android's build writes them.
[assembly: global::Android.Runtime.ResourceDesignerAttribute("LorvaVel.Resource", IsApplication = true)]

namespace LorvaVel
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int ClienteDescr = 0x7f050000;
            public const int ClienteIndVia = 0x7f050001;
            public const int ClienteIndLoc = 0x7f050002;
            public const int InfoDDT = 0x7f050003;
            public const int NrColli = 0x7f050004;
            public const int DatiConsegnaRitiro = 0x7f050005;
            public const int DatiConsegna = 0x7f050006;
            public const int toolbar = 0x7f050007;
            public const int userNameEd = 0x7f050008;
            public const int passwordEd = 0x7f050009;
            public const int ricordamiChk = 0x7f05000a;
            public const int loginBtn = 0x7f05000b;
            public const int consegneLst = 0x7f05000c;
        }

        public partial class Layout
        {
            public const int ConsegnaItem = 0x7f020000;
            public const int login = 0x7f020001;
            public const int main = 0x7f020002;
        }

        public partial class String
        {
            public const int app_name = 0x7f030000;
        }

        public partial class Style
        {
            public const int AppTheme_NoActionBar = 0x7f040000;
        }
    }
}
