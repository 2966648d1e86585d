/*
 * Groups the enumerations the game shares for controller input, screen state, sides, particle
 * colours, AI behaviour, power-ups, bullet types and fonts. No member has an explicit value, so
 * each one's underlying int is its position counting from 0. Reordering members changes those
 * values.
 */
using Microsoft.Xna.Framework;
using GFX;
using Microsoft.Xna.Framework.Graphics;

namespace Glare
{
    public class GlobalStructs
    {
        public enum ControllerButtons
        {
            DPADUP,
            DPADDOWN,
            DPADLEFT,
            DPADRIGHT,
            START,
            BACK,
            A,
            B,
            X,
            Y,
            RB,
            LB,
            LT,
            RT,
            LS,
            RS,
            LSCLICK,
            RSCLICK

        }

        public enum WorldState
        {
            PUSH_START,
            MENU,
            GAME
        }

        public enum Side
        {
            FRIENDLY,
            ENEMY,
            WORLD,
            POWERUP
        }

        public enum ParticleColour
        {
            RED,
            BLUE,
            YELLOW,
            ORANGE,
            GREEN,
            WHITE,
            CYAN,
            PURPLE,
            PINK
        }

        public enum AIType
        {
            FOLLOW,
            SHOOT_AT,
            SHOOT,
            FOLLOW_SHOOT,
            PATH,
            PATH_SHOOT,
            SWARM,
            BOSS,
            ORBIT
        }

        public enum PowerUpType
        {
            /// <summary>
            /// NONE is 0, so it is the value of any PowerUpType field that has not been assigned.
            /// </summary>
            NONE,
            HEALTH,
            WEAPON,
            LIFE,
            BOMB,
            SPEED,
            TIME_FREEZE
        }

        public enum BulletType
        {
            /// <summary>
            /// NONE is 0, the default for an unassigned BulletType.
            /// </summary>
            NONE,
            NORMAL,
            BOMB,
            TRI_FIRE,
            RAPID_FIRE,
            PULSE,
            HOMING
        }

        public enum PowerUpStatus
        {
            /// <summary>
            /// FALSE is 0, the default for an unset PowerUpStatus.
            /// </summary>
            FALSE,
            RUNNING_OUT,
            HAS
        }
        public enum Fonts
        {
            BLUE80,
            BLUE50,
            BLUE30,
            BLUE20,
            BLUE10,
            RED30,
            RED20,
            RED10
        }
    }
}
