/// <summary>
/// A full-screen view that only blocks input while it is the current view (Box2.BigBomb).
/// </summary>
public class MaskView : View<MaskView>
{
}
