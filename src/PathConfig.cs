/*
 * Resource folder prefixes, each ending in a slash so a file name can be appended directly.
 */
namespace GalriVo.Inverse
{
    public class PathConfig
    {
        public static string GAMEDATA_PATH = "GameData/";
        public static string SPRITES_PATH = "Sprites/";
        public static string AUDIOS_PATH = "Audio/";
        public static string GAMEPLAY_PREFABS_PATH = "Prefabs/GamePlay/";
        public static string GAMEPLAY_SPRITES_PATH = "Sprites/GamePlay/";
        /// <summary>
        /// Each path is a separate literal, so changing GAMEPLAY_PREFABS_PATH does not move
        /// HERO_SKILLS_PATH or MONSTER_SKILLS_PATH, which repeat its text.
        /// </summary>
        public static string HERO_SKILLS_PATH = "Prefabs/GamePlay/HeroSkills/";
        public static string MONSTER_SKILLS_PATH = "Prefabs/GamePlay/MonsterSkills/";
        public static string EFFECT_PREFABS_PATH = "Prefabs/Effects/";
        public static string ATMOSPHERE_PREFABS_PATH = "Prefabs/Effects/Atmosphere/";
        public static string UI_PREFABS_PATH = "Prefabs/UI/";
        public static string UI_PAGES_PATH = "Prefabs/UI/UIPages/";
        public static string UI_SPRITES_PATH = "Sprites/UI/";
    }
}
