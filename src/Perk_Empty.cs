/*
 * A perk with no behaviour of its own beyond PerkManager's.
 */
using UnityEngine;

public class Perk_Empty : PerkManager{}
