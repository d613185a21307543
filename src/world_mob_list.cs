/*
 * Serializable wrapper that holds an array of mob_list entries under the field mob.
 */
using UnityEngine;

[System.Serializable]
public class world_mob_list
{
    public mob_list[] mob;
}
