/*
 * Gun subclass that declares nothing beyond its base class.
 */
using UnityEngine;

public class Normal : Gun {

}
