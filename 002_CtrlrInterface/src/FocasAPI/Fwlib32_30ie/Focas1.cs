namespace FocasAPI.Fwlib32_30ie {
    public partial class Focas1 {
    }
}
