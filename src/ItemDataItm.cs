using UnityEngine;

/// <summary>
/// Uses only the base columns.
/// </summary>
public class ItemDataItm : ItemDataBase {
}
