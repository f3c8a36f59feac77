using UnityEngine;

public class ChoicePropView : View<ChoicePropView>
{
}
