/*
 * Subclass of Item that adds no members and inherits all its fields.
 */
using UnityEngine;

public class Item_GrowLightStand : Item
{

}
