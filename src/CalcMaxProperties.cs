/*
 * Estimates squad fire power and strength as single numbers, and precomputes the ceilings those
 * numbers are compared against. Start reads the base soldier and the five special unit prefabs. It
 * applies the deltaForce training values and every upgrade to the base soldier only, then stores
 * in maxFirePower and maxStrength the value of one to three base soldiers plus the best special
 * unit. GetCurrentFirePower and GetCurrentStrength score the live squad from
 * SoldierStorage.activeSoldiers plus one of each owned special unit. The GetPotential methods
 * score the squad as if one more item of a type were owned: they add the item, score, use it again
 * and put the soldier array back. Every fire power figure goes through CalcFirePower, so changing
 * that simulation shifts current and maximum values together.
 */
using UnityEngine;

public class CalcMaxProperties : MonoBehaviour
{
    /// <summary>
    /// Unit prefabs whose components supply the stats. Every unit transform needs a CharacterBase,
    /// all except baseSoldier also need a Health, and soldierBullet needs a BulletHit whose
    /// hitForce is the damage of every shot.
    /// </summary>
    public Transform baseSoldier;
    public Transform deltaForce;
    public Transform machineGunner;
    public Transform medic;
    public Transform airborne;
    public Transform grenadier;
    public Transform soldierBullet;
    /// <summary>
    /// Ceilings for squads of one, two and three base soldiers, indexed by men - 1; both arrays
    /// stay all zero until Start has run.
    /// </summary>
    private float[] maxFirePower = new float[3];
    private float[] maxStrength = new float[3];

    /***********************************************************/
    private struct SoldierPower
    {
        /// <summary>
        /// Working record for one unit: cooldown, range, damage, rounds and health are inputs,
        /// while firePower and strength are filled only in Start.
        /// </summary>
        public float cooldown;
        public float range;
        public float damage;
        public float rounds;
        public float health;
        public float firePower;
        public float strength;
    }

    /***********************************************************/
    private float mix(float a, float b, float ratio)
    {
        // Linear blend that returns a when ratio is 1 and b when ratio is 0; with ratio 0.75, a =
        // 100 and b = 300 it gives 75 + 75 = 150.
        return (a * ratio) + (b * (1.0f - ratio));
    }

    /***********************************************************/
    private float CalcFirePower(SoldierPower data)
    {
        // Simulates a fixed span of 60 time units. Each pass fires one shot for data.damage and
        // spends data.cooldown, and emptying the magazine costs 0.15 more to reload. A shot is
        // counted while any time is left, so the last one can overrun. Example: damage 10,
        // cooldown 1 and rounds 10 give five magazines at 10.15 each, leaving 9.25 for ten more
        // shots, 60 shots and a score of 600.
        float time = 60;
        float score = 0.0f;
        // Truncated to a whole count; a value below 1 makes every shot followed by a reload.
        int rounds = (int)data.rounds;
        // add up the damage of every shot fired in the time span
        while (time > 0.0f)
        {
            score = score + data.damage;
            rounds--;
            time = time - data.cooldown;
            if (rounds <= 0)
            {   // reload
                rounds = (int)data.rounds;
                time = time - 0.15f;
            }
        }
        // consider range
        score = mix(score, score * data.range * 3, 0.75f);
        // The blend above equals score * (0.75 + 0.75 * range), so range 1 gives 1.5 times the
        // shot total and range 2 turns 600 into 1350.
        return score;
    }

    /***********************************************************/
    // Use this for initialization
    /***********************************************************/
    void Start()
    {
        // Slot 0 is the base soldier; slots 1 to 5 are the special units in the order deltaForce,
        // machineGunner, medic, airborne, grenadier.
        SoldierPower[] data = new SoldierPower[6];
        // normal soldier
        SoldierStorage.GetGeneralData(ref data[0].rounds,
                                    ref data[0].cooldown,
                                    ref data[0].health);
        // The base soldier's rounds, cooldown and health come from SoldierStorage through the ref
        // call above, but its range and damage still come from the prefabs.
        data[0].range = baseSoldier.GetComponent<CharacterBase>().shootingDestroyBullet;
        data[0].damage = soldierBullet.GetComponent<BulletHit>().hitForce;
        // Upgrades are applied to slot 0 alone, so the special units enter the maximum with their
        // plain prefab stats.
        SetTrainingsAndUpgrades(ref data[0]);
        // deltaForce
        data[1].rounds = deltaForce.GetComponent<CharacterBase>().maxShootCount;
        data[1].cooldown = deltaForce.GetComponent<CharacterBase>().shootingCooldown;
        data[1].health = deltaForce.GetComponent<Health>().hitPoints;
        data[1].range = deltaForce.GetComponent<CharacterBase>().shootingDestroyBullet;
        data[1].damage = soldierBullet.GetComponent<BulletHit>().hitForce;
        // machineGunner
        data[2].rounds = machineGunner.GetComponent<CharacterBase>().maxShootCount;
        data[2].cooldown = machineGunner.GetComponent<CharacterBase>().shootingCooldown;
        data[2].health = machineGunner.GetComponent<Health>().hitPoints;
        data[2].range = machineGunner.GetComponent<CharacterBase>().shootingDestroyBullet;
        data[2].damage = soldierBullet.GetComponent<BulletHit>().hitForce;
        // medic
        data[3].rounds = medic.GetComponent<CharacterBase>().maxShootCount;
        data[3].cooldown = medic.GetComponent<CharacterBase>().shootingCooldown;
        data[3].health = medic.GetComponent<Health>().hitPoints;
        data[3].range = medic.GetComponent<CharacterBase>().shootingDestroyBullet;
        data[3].damage = soldierBullet.GetComponent<BulletHit>().hitForce;
        // airborne
        data[4].rounds = airborne.GetComponent<CharacterBase>().maxShootCount;
        data[4].cooldown = airborne.GetComponent<CharacterBase>().shootingCooldown;
        data[4].health = airborne.GetComponent<Health>().hitPoints;
        data[4].range = airborne.GetComponent<CharacterBase>().shootingDestroyBullet;
        data[4].damage = soldierBullet.GetComponent<BulletHit>().hitForce;
        // grenadier
        data[5].rounds = grenadier.GetComponent<CharacterBase>().maxShootCount;
        data[5].cooldown = grenadier.GetComponent<CharacterBase>().shootingCooldown;
        data[5].health = grenadier.GetComponent<Health>().hitPoints;
        data[5].range = grenadier.GetComponent<CharacterBase>().shootingDestroyBullet;
        data[5].damage = soldierBullet.GetComponent<BulletHit>().hitForce;

        // calculate all power levels first
        for (int i = 0; i < data.Length; ++i)
        {
            data[i].firePower = CalcFirePower(data[i]);
            // Strength is raw health; for slot 0 that already includes the training factor and the
            // armor added by SetTrainingsAndUpgrades.
            data[i].strength = data[i].health;
        }
        // Best fire power and best strength among the special units only. The loop starts at 1 to
        // leave out the base soldier, and each maximum is taken independently, so the two may come
        // from different units.
        float maxDeltaFirePower = 0.0f;
        float maxDeltaStrength = 0.0f;
        for (int i = 1; i < data.Length; ++i)
        {
            if (maxDeltaFirePower < data[i].firePower)
                maxDeltaFirePower = data[i].firePower;
            if (maxDeltaStrength < data[i].strength)
                maxDeltaStrength = data[i].strength;
        }
        // compute max
        for (int i = 0; i < 3; ++i)
        {
            // A squad of i + 1 upgraded base soldiers plus the strongest special unit: with base
            // fire power 1000 and best special 1500, the entries are 2500, 3500 and 4500.
            maxFirePower[i] = data[0].firePower * (i + 1) + maxDeltaFirePower;
            maxStrength[i] = data[0].health * (i + 1) + maxDeltaStrength;
        }
    }

    /***********************************************************/
    public float GetCurrentFirePower()
    {
        // Sums CalcFirePower over every active soldier, each with the player's current training
        // and upgrade factors applied. It then adds one unscaled unit of each special type the
        // player owns at least one of, so owning several of a type still counts once.
        SoldierStorage.SoldierData[] soldiers = SoldierStorage.activeSoldiers;
        float firepower = 0;
        for (int i = 0; i < soldiers.Length; ++i)
        {
            SoldierPower data = new SoldierPower();
            data.health = soldiers[i].hp;
            data.rounds = soldiers[i].shootingRound;
            // Damage, range and cooldown are each multiplied by (1 + training) * (1 + upgrade) for
            // the matching upgrade type; with training 0.2 and upgrade 0.1 the factor is 1.32.
            data.damage = soldierBullet.GetComponent<BulletHit>().hitForce * (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage)) * (1.0f + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage));
            data.range = baseSoldier.GetComponent<CharacterBase>().shootingDestroyBullet * (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.ShootingRange)) * (1.0f + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingRange));
            data.cooldown = soldiers[i].shootingCooldown * (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.RateOfFire)) * (1.0f + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.RateOfFire));
            firepower = firepower + CalcFirePower(data);
        }
        // Special units use the prefab values as they are, with no training or upgrade factors.
        if (PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.deltaForce) > 0)
        {
            SoldierPower data = new SoldierPower();
            data.health = deltaForce.GetComponent<Health>().hitPoints;
            data.rounds = deltaForce.GetComponent<CharacterBase>().maxShootCount;
            data.damage = soldierBullet.GetComponent<BulletHit>().hitForce;
            data.range = deltaForce.GetComponent<CharacterBase>().shootingDestroyBullet;
            data.cooldown = deltaForce.GetComponent<CharacterBase>().shootingCooldown;
            firepower = firepower + CalcFirePower(data);

        }
        if (PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.machineGunner) > 0)
        {
            SoldierPower data = new SoldierPower();
            data.health = machineGunner.GetComponent<Health>().hitPoints;
            data.rounds = machineGunner.GetComponent<CharacterBase>().maxShootCount;
            data.damage = soldierBullet.GetComponent<BulletHit>().hitForce;
            data.range = machineGunner.GetComponent<CharacterBase>().shootingDestroyBullet;
            data.cooldown = machineGunner.GetComponent<CharacterBase>().shootingCooldown;
            firepower = firepower + CalcFirePower(data);
        }
        if (PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic) > 0)
        {
            SoldierPower data = new SoldierPower();
            data.health = medic.GetComponent<Health>().hitPoints;
            data.rounds = medic.GetComponent<CharacterBase>().maxShootCount;
            data.damage = soldierBullet.GetComponent<BulletHit>().hitForce;
            data.range = medic.GetComponent<CharacterBase>().shootingDestroyBullet;
            data.cooldown = medic.GetComponent<CharacterBase>().shootingCooldown;
            firepower = firepower + CalcFirePower(data);
        }
        if (PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.airborne) > 0)
        {
            SoldierPower data = new SoldierPower();
            data.health = airborne.GetComponent<Health>().hitPoints;
            data.rounds = airborne.GetComponent<CharacterBase>().maxShootCount;
            data.damage = soldierBullet.GetComponent<BulletHit>().hitForce;
            data.range = airborne.GetComponent<CharacterBase>().shootingDestroyBullet;
            data.cooldown = airborne.GetComponent<CharacterBase>().shootingCooldown;
            firepower = firepower + CalcFirePower(data);
        }
        if (PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier) > 0)
        {
            SoldierPower data = new SoldierPower();
            data.health = grenadier.GetComponent<Health>().hitPoints;
            data.rounds = grenadier.GetComponent<CharacterBase>().maxShootCount;
            data.damage = soldierBullet.GetComponent<BulletHit>().hitForce;
            data.range = grenadier.GetComponent<CharacterBase>().shootingDestroyBullet;
            data.cooldown = grenadier.GetComponent<CharacterBase>().shootingCooldown;
            firepower = firepower + CalcFirePower(data);
        }
        return firepower;
    }

    /***********************************************************/
    public float GetPotentialFirePower(PlayerPurchasedStuff.ItemType type)
    {
        // The empty type adds nothing, so it scores 0 rather than the current squad.
        if (type == PlayerPurchasedStuff.ItemType.empty)
            return 0.0f;
        // remember og current soldiers
        SoldierStorage.SoldierData[] backup = (SoldierStorage.SoldierData[])SoldierStorage.activeSoldiers.Clone();
        // add new type
        PlayerPurchasedStuff.AddItem(type);
        // The item is added only for the length of this call, so that GetCurrentFirePower counts
        // it, and is then used up again. The soldier array saved above is put back whatever
        // AddItem or UseItem did to it. If the player already owns this type, the result equals
        // the current fire power, since owned types count once.
        float firePower = GetCurrentFirePower();
        PlayerPurchasedStuff.UseItem(type);
        // restore
        SoldierStorage.activeSoldiers = backup;
        return firePower;
    }

    /***********************************************************/
    public float GetCurrentStrength()
    {
        // Adds each active soldier's hp scaled by (1 + HitPoints training), plus the flat
        // DamageReduction upgrade value per unit; hp 100, training 0.2 and reduction 5 give 125.
        // Owned special units are added the same way from their prefab hitPoints, once per type.
        SoldierStorage.SoldierData[] soldiers = SoldierStorage.activeSoldiers;
        float strength = 0;
        for (int i = 0; i < soldiers.Length; ++i)
        {
            strength = strength + (soldiers[i].hp * (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints))) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
        }
        if (PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.deltaForce) > 0)
        {
            strength = strength + (deltaForce.GetComponent<Health>().hitPoints * (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints))) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
        }
        if (PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.machineGunner) > 0)
        {
            strength = strength + (machineGunner.GetComponent<Health>().hitPoints * (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints))) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
        }
        if (PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic) > 0)
        {
            strength = strength + (medic.GetComponent<Health>().hitPoints * (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints))) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
        }
        if (PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.airborne) > 0)
        {
            strength = strength + (airborne.GetComponent<Health>().hitPoints * (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints))) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
        }
        if (PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier) > 0)
        {
            strength = strength + (grenadier.GetComponent<Health>().hitPoints * (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints))) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
        }
        return strength;
    }

    /***********************************************************/
    private void SetTrainingPackage(PlayerPurchasedStuff.ItemType type)
    {
        // Resets the shared training values to the default set; the type argument is not read.
        GameSettings.SetTrainingValues(GameSettings.trainingDefaultValues);
    }

    /***********************************************************/
    public float GetPontentialStength(PlayerPurchasedStuff.ItemType type)
    {
        if (type == PlayerPurchasedStuff.ItemType.empty)
            return 0.0f;
        // remember og current soldiers
        SoldierStorage.SoldierData[] backup = (SoldierStorage.SoldierData[])SoldierStorage.activeSoldiers.Clone();
        // add new type
        PlayerPurchasedStuff.AddItem(type);
        // Same add, score, use and restore sequence as GetPotentialFirePower, scored with
        // GetCurrentStrength instead.
        float strength = GetCurrentStrength();
        PlayerPurchasedStuff.UseItem(type);
        // restore
        SoldierStorage.activeSoldiers = backup;
        return strength;
    }

    /***********************************************************/
    public float GetMaxStrength(int men)
    {
        // Clamps the squad size to 1..3 before indexing, so 0 or a negative value reads the
        // one-soldier entry and 5 reads the three-soldier entry. The result is zero until Start
        // has filled the array.
        if (men < 1)
        {
            men = 1;
        }
        if (men > 3)
        {
            men = 3;
        }
        return maxStrength[men - 1];
    }

    /***********************************************************/
    public float GetMaxFirePower(int men)
    {
        // Same clamp as GetMaxStrength, so men = 7 returns maxFirePower[2].
        if (men < 1)
        {
            men = 1;
        }
        if (men > 3)
        {
            men = 3;
        }
        return maxFirePower[men - 1];
    }

    /***********************************************************/
    private void SetTrainingsAndUpgrades(ref SoldierPower soldier)
    {
        // take fastest soldier as max
        float value = 1.0f;
        // Each stat is scaled by (1 + deltaForce training value) and then by (1 + the matching
        // upgrade), so the two factors multiply: rate of fire 0.2 and magazine 0.1 turn cooldown 1
        // into 1.32.
        value += GameSettings.trainingDeltaForceValues.rateOfFire;
        // rate of fire
        soldier.cooldown *= value;

        // max percent as max
        value = 1.0f;
        value += GameSettings.trainingDeltaForceValues.shootingRange;
        soldier.range *= value;

        value = 1.0f;
        value += GameSettings.trainingDeltaForceValues.shootingHitDamage;
        soldier.damage *= value;

        value = 1.0f;
        value += GameSettings.trainingDeltaForceValues.hitPoints;
        // Health is multiplied by its training factor before both armor upgrades are added, so
        // armor is not scaled: health 100, hitPoints 0.5, light armor 10 and heavy armor 20 give
        // 180.
        soldier.health *= value;

        value = 1.0f;
        value += GameSettings.upgradeMagazine;
        soldier.cooldown *= value;

        value = 1.0f;
        value += GameSettings.upgradeScope;
        soldier.range *= value;

        value = 1.0f;
        value += GameSettings.upgradeHeavyBarrel;
        soldier.damage *= value;

        float add = 0.0f;
        add += GameSettings.upgradeLightArmor;
        soldier.health += add;

        add = 0.0f;
        add += GameSettings.upgradeHeavyArmor;
        soldier.health += add;
    }
}
