/*
 * Holds the game's fixed medal catalogue. The constructor fills _medalList with 46 entries, each a
 * Medal wrapped in a MedalListItem whose awarded flag starts false. A Medal pairs a display name
 * and description with a score, a MedalType naming the statistic it tracks, and a requirement
 * threshold for that statistic. Entries are added grouped by type, each group in rising
 * requirement order. Nothing in this class checks progress or awards a medal; every new Medals
 * instance starts with its own unawarded list.
 */
using System.Collections.Generic;

namespace Glare
{
    public class Medals
    {
        /// <summary>
        /// Public and mutable; its order is exactly the insertion order in the constructor.
        /// </summary>
        public List<MedalListItem> _medalList = new List<MedalListItem>();

        /// <summary>
        /// Plain data record. Judging by the descriptions, requirement is a count for streaks,
        /// kills, bomb kills and bosses, and milliseconds for NOT_MOVING and NO_FIRING.
        /// </summary>
        public class Medal
        {
            public string name;
            /// <summary>
            /// Points for the medal, set separately from requirement; the two differ for the higher
            /// kill streaks.
            /// </summary>
            public int score;
            
            public MedalType medalType;
            //Max Kill streak
            //Max WaveStreak
            //Stage Bosses Killed
            //No damage streak
            //Not moving
            //Not firing
            //Kill with bomb
            //Killed Boss
            //Total Kills

            public int requirement;

            public string description;

            public Medal(string name, int score, MedalType medalType, int requirement, string description)
            {
                this.name = name;
                this.score = score;
                this.medalType = medalType;
                this.requirement = requirement;
                this.description = description;
            }
        }

        public class MedalListItem
        {
            public Medal medal;
            /// <summary>
            /// Set to false in the constructor; nothing in this class sets it true.
            /// </summary>
            public bool awarded;

            public MedalListItem(Medal medal)
            {
                this.medal = medal;
                this.awarded = false;
            }
        }

        /// <summary>
        /// The statistic a medal's requirement is measured against; the constructor uses all eight
        /// values.
        /// </summary>
        public enum MedalType
        {
            KILL_STREAK,
            WAVE_STREAK,
            NO_DAMAGE_STREAK,
            NOT_MOVING,
            NO_FIRING,
            BOMB_KILLS,
            BOSS,
            TOTAL_KILLS,
        }

        public Medals()
        {
            //Kill Streaks
            _medalList.Add(new MedalListItem(new Medal("Killing Spree",100,MedalType.KILL_STREAK,100, "Get a kill streak of 100.")));
            // Kill-streak group: ten medals with requirements from 100 to 1000 in steps of 100.
            _medalList.Add(new MedalListItem(new Medal("Super Spree", 200, MedalType.KILL_STREAK, 200, "Get a kill streak of 200.")));
            _medalList.Add(new MedalListItem(new Medal("Mega Spree", 300, MedalType.KILL_STREAK, 300, "Get a kill streak of 300.")));
            _medalList.Add(new MedalListItem(new Medal("Mega Ultra Spree", 400, MedalType.KILL_STREAK, 400, "Get a kill streak of 400.")));
            _medalList.Add(new MedalListItem(new Medal("Uber Spree", 500, MedalType.KILL_STREAK, 500, "Get a kill streak of 500.")));
            // From here score and requirement part: a 600 streak pays 1000, 700 pays 2000, rising
            // to 20000 for 1000.
            _medalList.Add(new MedalListItem(new Medal("Epic Spree", 1000, MedalType.KILL_STREAK, 600, "Get a kill streak of 600.")));
            _medalList.Add(new MedalListItem(new Medal("Invincible", 2000, MedalType.KILL_STREAK, 700, "Get a kill streak of 700.")));
            _medalList.Add(new MedalListItem(new Medal("Unbeatable", 5000, MedalType.KILL_STREAK, 800, "Get a kill streak of 800.")));
            _medalList.Add(new MedalListItem(new Medal("Supernatural", 10000, MedalType.KILL_STREAK, 900, "Get a kill streak of 900.")));
            _medalList.Add(new MedalListItem(new Medal("True Warrior of the 3 Kingdoms!", 20000, MedalType.KILL_STREAK, 1000, "Get a kill streak of 1000.")));

            //Wave Streaks
            _medalList.Add(new MedalListItem(new Medal("5 Waves Down", 100, MedalType.WAVE_STREAK, 5, "Complete 5 waves without dying.")));
            // Wave-streak group: requirements of 5, 10, 20, 50 and 180 waves, scores from 100 to
            // 10000.
            _medalList.Add(new MedalListItem(new Medal("10 Waves Down", 200, MedalType.WAVE_STREAK, 10, "Complete 10 waves without dying.")));
            _medalList.Add(new MedalListItem(new Medal("20 Waves Down", 500, MedalType.WAVE_STREAK, 20, "Complete 20 waves without dying.")));
            _medalList.Add(new MedalListItem(new Medal("Pwning this game", 1000, MedalType.WAVE_STREAK, 50, "Complete 50 waves without dying.")));
            _medalList.Add(new MedalListItem(new Medal("One-Hundered and Eiiiighty!", 10000, MedalType.WAVE_STREAK, 180, "Complete 180 waves without dying.")));

            //Not moving
            _medalList.Add(new MedalListItem(new Medal("Push the Left Stick!", 100, MedalType.NOT_MOVING, 10000, "Don't move for 10 seconds.")));
            // NOT_MOVING requirements are milliseconds: 10000, 30000 and 60000 match the 10, 30
            // and 60 seconds in the descriptions.
            _medalList.Add(new MedalListItem(new Medal("No Fuel Left?", 5000, MedalType.NOT_MOVING, 30000, "Don't move for 30 seconds.")));
            _medalList.Add(new MedalListItem(new Medal("Beerless Fastard!", 10000, MedalType.NOT_MOVING, 60000, "Don't move for 60 seconds.")));

            //Not firing
            _medalList.Add(new MedalListItem(new Medal("Push the Right Stick!", 100, MedalType.NO_FIRING, 10000, "Don't fire for 10 seconds.")));
            // NO_FIRING uses the same millisecond scale; 300000 ms is the 5 minutes named in the
            // last entry.
            _medalList.Add(new MedalListItem(new Medal("Enemies Best Friend!", 500, MedalType.NO_FIRING, 30000, "Don't fire for 30 seconds.")));
            _medalList.Add(new MedalListItem(new Medal("Ok, now kill something!", 1000, MedalType.NO_FIRING, 60000, "Don't fire for 60 seconds.")));
            _medalList.Add(new MedalListItem(new Medal("Y U NO PLAY?", 10000, MedalType.NO_FIRING, 300000, "Don't fire for 5 minutes.")));

            //No damage streaks
            _medalList.Add(new MedalListItem(new Medal("Agile", 500, MedalType.NO_DAMAGE_STREAK, 20, "Kill 20 times without being damaged.")));
            // No-damage thresholds of 20, 50 and 100 count kills made without being damaged, per
            // the descriptions.
            _medalList.Add(new MedalListItem(new Medal("Untouchable", 1000, MedalType.NO_DAMAGE_STREAK, 50, "Kill 50 times without being damaged.")));
            _medalList.Add(new MedalListItem(new Medal("Hammer Time!", 5000, MedalType.NO_DAMAGE_STREAK, 100, "Kill 100 times without being damaged.")));
            
            //Kill with bomb
            _medalList.Add(new MedalListItem(new Medal("Boom", 100, MedalType.BOMB_KILLS, 20, "Kill 20 with a single bomb.")));
            // BOMB_KILLS thresholds count kills from a single bomb: 20, 30, 40 and 50.
            _medalList.Add(new MedalListItem(new Medal("Screen Wipe", 200, MedalType.BOMB_KILLS, 30, "Kill 30 with a single bomb.")));
            _medalList.Add(new MedalListItem(new Medal("Enemy B Gone!", 400, MedalType.BOMB_KILLS, 40, "Kill 40 with a single bomb.")));
            _medalList.Add(new MedalListItem(new Medal("1.21 Gigaboom!", 1000, MedalType.BOMB_KILLS, 50, "Kill 50 with a single bomb.")));

            //Bosses
            _medalList.Add(new MedalListItem(new Medal("Boss Killer!", 500, MedalType.BOSS, 1, "Kill a boss.")));
            // BOSS thresholds are boss kills: 1, 5, 10 and 20.
            _medalList.Add(new MedalListItem(new Medal("Like a Boss!", 1000, MedalType.BOSS, 5, "Kill 5 bosses.")));
            _medalList.Add(new MedalListItem(new Medal("Insane!", 2000, MedalType.BOSS, 10, "Kill 10 bosses.")));
            _medalList.Add(new MedalListItem(new Medal("WHAT!", 4000, MedalType.BOSS, 20, "Kill 20 bosses.")));

            //Kills
            _medalList.Add(new MedalListItem(new Medal("100 Kills", 100, MedalType.TOTAL_KILLS, 100, "Kill 100 enemies.")));
            // TOTAL_KILLS is the largest group, 13 medals from 100 to 100000, each scoring exactly
            // its requirement.
            _medalList.Add(new MedalListItem(new Medal("200 Kills", 200, MedalType.TOTAL_KILLS, 200, "Kill 200 enemies.")));
            _medalList.Add(new MedalListItem(new Medal("300 Kills", 300, MedalType.TOTAL_KILLS, 300, "Kill 300 enemies.")));
            _medalList.Add(new MedalListItem(new Medal("400 Kills", 400, MedalType.TOTAL_KILLS, 400, "Kill 400 enemies.")));
            _medalList.Add(new MedalListItem(new Medal("500 Kills", 500, MedalType.TOTAL_KILLS, 500, "Kill 500 enemies.")));
            _medalList.Add(new MedalListItem(new Medal("750 Kills", 750, MedalType.TOTAL_KILLS, 750, "Kill 750 enemies.")));
            _medalList.Add(new MedalListItem(new Medal("1000 Kills", 1000, MedalType.TOTAL_KILLS, 1000, "Kill 1000 enemies.")));
            _medalList.Add(new MedalListItem(new Medal("1250 Kills", 1250, MedalType.TOTAL_KILLS, 1250, "Kill 1250 enemies.")));
            _medalList.Add(new MedalListItem(new Medal("1500 Kills", 1500, MedalType.TOTAL_KILLS, 1500, "Kill 1500 enemies.")));
            _medalList.Add(new MedalListItem(new Medal("2000 Kills", 2000, MedalType.TOTAL_KILLS, 2000, "Kill 2000 enemies.")));
            _medalList.Add(new MedalListItem(new Medal("5000 Kills", 5000, MedalType.TOTAL_KILLS, 5000, "Kill 5000 enemies.")));
            _medalList.Add(new MedalListItem(new Medal("10000 Kills", 10000, MedalType.TOTAL_KILLS, 10000, "Kill 10000 enemies.")));
            _medalList.Add(new MedalListItem(new Medal("100000 Kills", 100000, MedalType.TOTAL_KILLS, 100000, "Kill 100000 enemies.")));
        }
    }
}
