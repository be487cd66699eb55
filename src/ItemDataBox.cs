/*
 * A concrete item type that loads only the ItemDataBase columns.
 */
using UnityEngine;

public class ItemDataBox : ItemDataBase {
}
