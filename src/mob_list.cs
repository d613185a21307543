/// <summary>
/// Every monster kind. The value is also the row of ep.ld_mob_name holding the kind's name.
/// </summary>
public enum mob_list
{
    // field monsters, two per world (SpawnManager.wml)
    slime, mushroom,
    bat, spider,
    wolf, boar,
    goblin, orc,
    skeleton, zombie,
    ghost, wraith,
    scorpion, mummy,
    yeti, ice_golem,
    imp, fire_spirit,
    gargoyle, dark_knight,
    // world bosses (SpawnManager.bossinfo)
    king_slime, giant_spider, alpha_wolf, goblin_chief, lich, banshee, sand_worm, frost_giant, demon, dark_lord,
    // named bosses of stages 200 to 600
    dragon_red, king_skull, dragon_black, time_keeper, hunter, rp_golem,
    // rift
    rift_spirit, rift_knight,
    // cave of essence (rp dungeon)
    rp_slime, rp_bat,
    // ultimate stone mine (jewel dungeon)
    jewel_golem, jewel_bat, jewel_mole,
    // elemental rift (pet dungeon): fire, water, earth
    fire_elemental, salamander, water_elemental, undine, earth_elemental, gnome,
    // bounty targets
    bounty_orc, bounty_troll, bounty_ogre, bounty_minotaur, bounty_hydra,
    // tower
    mimic_rp, angel, towerGuard
}
