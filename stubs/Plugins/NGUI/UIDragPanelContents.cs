// Plain stand-in for NGUI's UIDragPanelContents: marks an object whose drags move its panel; there
// are no drags here.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
}
