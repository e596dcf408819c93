/*
 * Game enumerations: kinds of trash, a flag set of music genres, the ways a game can end, weapons
 * and difficulty levels.
 */
using System;

namespace DJ_Trash_Beater
{
    enum TrashType
    {
        /// <summary>
        /// TrashType values are distinct powers of two, with None at 0.
        /// </summary>
        None = 0,
        Glass = 1,
        Metal = 2,
        Problem = 4,
        Bio = 8,
        Empty = 16
    }

    /// <summary>
    /// Genre values combine as bits; Empty is the zero value, while None is its own bit 1 and can
    /// be set together with other genres.
    /// </summary>
    [Flags]
    enum Genre
    {
        Empty          = 0,
        None           = 1,
        Disco          = 2,
        Funk           = 4,
        Gospel         = 8,
        Grunge         = 16,
        Metal          = 32,
        Jazz           = 64,
        NewAge         = 128,
        Opera          = 256,
        Punk           = 512,
        Reggae         = 1024,
        Classical      = 2048,
        RockNRoll      = 4096,
        Blues          = 8192,
        Soul           = 16384,
        Techno         = 32768,
        Pop            = 65536,
        Rap            = 131072,
        Rock           = 262144,
        Dance          = 524288
    }

    enum End
    {
        None,
        Win,
        AllCompactorsBroken,
        DrownedInTrashes,
        SanityDown,
        ListEnd
    }

    /// <summary>
    /// Weapon values are set explicitly, not in declaration order.
    /// </summary>
    enum Weapon
    {
        TheHand = 2,
        VacuumCleaner = 6,
        GrooveOMG = 4,
        Blower = 3,
        GravityGun = 5,
        Bat = 1
    }

    enum Difficulty
    {
        None,
        Easy,
        Medium,
        Hard
    }
}
