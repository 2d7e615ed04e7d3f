// Stand-in for the RTLTMPro plug-in: right-to-left TextMesh Pro texts (kept as given).
namespace RTLTMPro
{
    public class RTLTextMeshPro : TMPro.TextMeshProUGUI { }

    public class RTLTextMeshPro3D : TMPro.TextMeshPro { }
}
