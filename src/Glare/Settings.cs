/*
 * Gathers the game's build labels and tuning values as static fields that are read across the
 * program.
 */
using System;

namespace Glare
{
    public static class Settings
    {
        // Build settings
        public static string BuildName = "Beta";
        public static int VersionNumber = 0;
        public static int MilestoneNumber = 6;
        public static int BuildNumber = 4;

        // Default settings
        public static int MAPREGIONS = 5;
        /// <summary>
        /// Side length of one map region; collision tiles divide their position by it to find their
        /// region.
        /// </summary>
        public static int MAPREGIONSIZE = 392;

        public static int NUMBEROFBULLETS = 300;
        /// <summary>
        /// Static fields are initialised in textual order, so these derived values depend on
        /// MAPREGIONS and NUMBEROFBULLETS being declared above them; if moved below, they would
        /// read 0. With the current values there are 4 * 5 = 20 collision tiles.
        /// </summary>
        public static int NUMBEROFCOLLISIONTILES = 4 * MAPREGIONS;
        /// <summary>
        /// Equals the bullet count plus the collision-tile count: 300 + 20 = 320.
        /// </summary>
        public static int PLAYERENTITYID = Settings.NUMBEROFBULLETS + Settings.NUMBEROFCOLLISIONTILES;
        public static int NUMBEROFENEMIES = 30;
        public static int NUMBEROFPOWERUPS = 5;
        public static int NUMBEROFPARTICLES = 200;

        // Menu settings
        public static bool DRAWTITLESAFE = false;
        public static bool DRAWDEBUGINFO = false;
        public static bool DRAWBOUNDINGBOXES = false;
        
        // Gameplay flow
        public static int WAVEDELAY = 5000;

        // Player start stats
        public static int BOMBRANGE = 1100;
        public static int STARTINGLIVES = 2;
        public static int STARTINGBOMBS = 5;

        public static int POWERUPLIFESPAN = 15000;

        // Bonus settings
        public static int HEALTHFREQUENCY = 60000;
        public static int HEALTHREGENAMOUNT = 200;

        public static int LIFEFREQUENCY = 300000;
        public static int BOMBFREQUENCY = 90000;
        public static int WEAPONFREQUENCY = 60000;
        public static int SPEEDFREQUENCY = 60000;

        public static int POWERUPLENGTH = 30000;

        // Player Attribute Settings

        public static int PLAYERFIRERATE = 100;
        public static int PLAYERRAPIDFIRERATE = 20;    
    }
}
