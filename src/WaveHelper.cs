/*
 * Builds lists of Enemy.EnemyType values, one entry per enemy. They come either as hand-ordered
 * fixed sets or from a type and a count. Every method allocates and returns a new list, so a
 * caller can change what it receives without affecting later calls. The fixed sets spell out their
 * order explicitly and often interleave types. The two builders emit each type's entries as one
 * contiguous run.
 */
using System.Collections.Generic;

public class WaveHelper {

    /// <summary>
    /// A single-entry list holding one Charge.
    /// </summary>
    public static List<Enemy.EnemyType> get1ChargeWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Charge);
        return list;
    }

    /// <summary>
    /// One Minion; the one-to-five minion sets differ only in how many Minion entries they repeat.
    /// </summary>
    public static List<Enemy.EnemyType> get1MinionWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    public static List<Enemy.EnemyType> get2MinionsWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// Equal to buildWaveList(Minion, 3), written out inline.
    /// </summary>
    public static List<Enemy.EnemyType> get3MinionsWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    public static List<Enemy.EnemyType> get4MinionsWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// Five Minion entries, the largest all-minion set here; buildWaveList(Minion, 5) returns an
    /// equal list.
    /// </summary>
    public static List<Enemy.EnemyType> get5MinionsWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }



    /// <summary>
    /// One Shield and nothing else.
    /// </summary>
    public static List<Enemy.EnemyType> get1ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Shield);
        return list;
    }

    /// <summary>
    /// Shield comes first, Minion second.
    /// </summary>
    public static List<Enemy.EnemyType> get1Shield1MinionWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// Two Shield entries only.
    /// </summary>
    public static List<Enemy.EnemyType> get2ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Shield);
        return list;
    }

    /// <summary>
    /// The order is Shield, Minion, Shield, so the single minion sits in the middle.
    /// </summary>
    public static List<Enemy.EnemyType> get1Minion2ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        return list;
    }



    /// <summary>
    /// One Helmet.
    /// </summary>
    public static List<Enemy.EnemyType> get1HelmetWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Helmet);
        return list;
    }

    /// <summary>
    /// Helmets lead: Helmet, Helmet, Minion.
    /// </summary>
    public static List<Enemy.EnemyType> get2Helmet1Minion() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Helmet);
        list.Add(Enemy.EnemyType.Helmet);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// Same shape as get2Helmet1Minion, but with a Shield in the last slot.
    /// </summary>
    public static List<Enemy.EnemyType> get2Helmet1Shield() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Helmet);
        list.Add(Enemy.EnemyType.Helmet);
        list.Add(Enemy.EnemyType.Shield);
        return list;
    }

    /// <summary>
    /// Two Helmets followed by two Shields, grouped rather than alternated.
    /// </summary>
    public static List<Enemy.EnemyType> get2Helmet2Shield() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Helmet);
        list.Add(Enemy.EnemyType.Helmet);
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Shield);
        return list;
    }

    /// <summary>
    /// Three Helmets in a row.
    /// </summary>
    public static List<Enemy.EnemyType> get3Helmet() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Helmet);
        list.Add(Enemy.EnemyType.Helmet);
        list.Add(Enemy.EnemyType.Helmet);
        return list;
    }



    /// <summary>
    /// The order is Shield, MinionFast, Minion, the reverse of the order in the method's name.
    /// </summary>
    public static List<Enemy.EnemyType> get1Minion1Fast1ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.MinionFast);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// Minion, Shield, Minion: the shield is flanked by the two minions.
    /// </summary>
    public static List<Enemy.EnemyType> get2Minions1ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// The Shield is third of four: Minion, Minion, Shield, Minion.
    /// </summary>
    public static List<Enemy.EnemyType> get3Minions1ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// Five entries with shields in the first and fourth slots: Shield, Minion, Minion, Shield,
    /// Minion.
    /// </summary>
    public static List<Enemy.EnemyType> get3Minions2ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// The Shield is fourth of five, after three Minions and before the last one.
    /// </summary>
    public static List<Enemy.EnemyType> get4Minions1ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// Six entries in which each Shield closes a pair of Minions: Minion, Minion, Shield, Minion,
    /// Minion, Shield.
    /// </summary>
    public static List<Enemy.EnemyType> get4Minions2ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        return list;
    }

    /// <summary>
    /// Seven entries: Minion, Shield, Minion, Shield, Minion, Minion, Shield.
    /// </summary>
    public static List<Enemy.EnemyType> get4Minions3ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        return list;
    }

    /// <summary>
    /// Seven entries: three Minions, a Shield, two Minions, then a Shield.
    /// </summary>
    public static List<Enemy.EnemyType> get5Minions2ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        return list;
    }

    /// <summary>
    /// Six entries ending with two Shields back to back: Minion, Shield, Minion, Minion, Shield,
    /// Shield.
    /// </summary>
    public static List<Enemy.EnemyType> get3Minions3ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.Shield);
        return list;
    }


    /// <summary>
    /// The MinionFast entries fill indexes 1 and 3, so each one sits between Minions.
    /// </summary>
    public static List<Enemy.EnemyType> get3Minions2FastWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.MinionFast);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.MinionFast);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// The single MinionFast is third of four entries.
    /// </summary>
    public static List<Enemy.EnemyType> get3Minions1FastWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.MinionFast);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// The two MinionFast entries sit together in the middle, with a Minion at each end.
    /// </summary>
    public static List<Enemy.EnemyType> get2Minions2FastWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.MinionFast);
        list.Add(Enemy.EnemyType.MinionFast);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// Minion, MinionFast, Minion.
    /// </summary>
    public static List<Enemy.EnemyType> get2Minions1FastWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.MinionFast);
        list.Add(Enemy.EnemyType.Minion);
        return list;
    }

    /// <summary>
    /// Minion first, then MinionFast.
    /// </summary>
    public static List<Enemy.EnemyType> get1Minions1FastWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Minion);
        list.Add(Enemy.EnemyType.MinionFast);
        return list;
    }



    /// <summary>
    /// One MinionFast alone.
    /// </summary>
    public static List<Enemy.EnemyType> get1FastWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.MinionFast);
        return list;
    }

    /// <summary>
    /// Three MinionFast in a row, equal to buildWaveList(MinionFast, 3).
    /// </summary>
    public static List<Enemy.EnemyType> get3FastWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.MinionFast);
        list.Add(Enemy.EnemyType.MinionFast);
        list.Add(Enemy.EnemyType.MinionFast);
        return list;
    }

    /// <summary>
    /// The MinionFast sits between two Shields.
    /// </summary>
    public static List<Enemy.EnemyType> get1Fast2ShieldWave() {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();
        list.Add(Enemy.EnemyType.Shield);
        list.Add(Enemy.EnemyType.MinionFast);
        list.Add(Enemy.EnemyType.Shield);
        return list;
    }



    /// <summary>
    /// Repeats type quantity times; a quantity of 0 or below skips the loop and returns an empty
    /// list. For example, (Helmet, 2) gives Helmet, Helmet.
    /// </summary>
    public static List<Enemy.EnemyType> buildWaveList(Enemy.EnemyType type, int quantity) {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();

        for (int i = 0; i < quantity; i++) {
            list.Add(type);
        }

        return list;
    }

    public static List<Enemy.EnemyType> buildWaveListWithArray(Enemy.EnemyType[] types, int[] quantities) {
        List<Enemy.EnemyType> list = new List<Enemy.EnemyType>();

        // types[i] is paired with quantities[i] by index. If the lengths differ, nothing is added
        // and an empty list is returned rather than an exception.
        if (types.Length == quantities.Length) {
            for (int i = 0; i < types.Length; i++) {
                // Entries are grouped per type in array order and never interleaved. For example,
                // types {Shield, Minion} with quantities {1, 2} give Shield, Minion, Minion. A
                // zero or negative quantity contributes nothing.
                for (int j = 0; j < quantities[i]; j++) {
                    list.Add(types[i]);
                }
            }
        }

        return list;
    }
}
