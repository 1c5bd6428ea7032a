/*
 * Factory methods for the game's data assets. Each call creates new ScriptableObject instances
 * through Asset, names them and fills their fields; nothing is cached, so two calls give two
 * separate sets. GameScene calls these while building the scene. Materials all come from
 * NewMaterial with the Standard shader. LevelList reuses one SegmentListData across several
 * generators, so those generators share the same pack objects.
 */
using System.Collections.Generic;
using CoinRush.Data;
using CoinRush.Enums;
using HyperCasual.Core.Data;
using HyperCasual.PsdkSupport;
using UnityEngine;

namespace CoinRush.Start
{
    /// <summary>
    /// The data assets, made as the project's asset files would hold them. Art is a blank named
    /// placeholder.
    /// </summary>
    internal static class GameAssets
    {
        internal static TuningData Tuning()
        {
            return Asset<TuningData>("TuningData");
        }

        /// <summary>
        /// Every name the code plays. PlayRandomSound(name, n) picks name1 to name(n-1).
        /// </summary>
        internal static SoundEffectsList Sounds()
        {
            // A new list is assigned, so any default list on the asset is replaced rather than
            // added to.
            var list = Asset<SoundEffectsList>("SoundEffectsList");
            list.soundsList = new List<SoundFile>();
            string[] names =
            {
                "CoinRoll", "StartLand", "NextLevel", "Jump", "Tunnel", "EnterRegister", "Confetti", "LevelFinished",
                "FallGround", "CoinTurn1", "HitObstacle1", "HitObstacle2", "HitObstacle3", "Land1", "Land2"
            };
            foreach (var name in names)
                list.soundsList.Add(new SoundFile { soundName = name, audioClip = AudioClip.Create(name, 44100, 1, 44100, false) });
            return list;
        }

        /// <summary>
        /// Normal skins first (a default, then eight unlocked by completed levels), then the premium
        /// ones bought with coins; the third is double-sided. Only skins the shop shows: the counts
        /// and the skin achievements take every skin in the list.
        /// </summary>
        internal static SkinsData Skins()
        {
            var data = Asset<SkinsData>("SkinsData");
            data.list = new List<SkinConfig>();
            for (int i = 1; i <= 9; i++)
                data.list.Add(Skin("Skin0" + i, "Coin " + i, i == 1, false, i - 1, i == 1 ? string.Empty : "通过 " + (i - 1) + " 关"));
            // For premium skins, value is the coin price that PurchaseSkinScreen shows and
            // charges: 100, 200 and 300.
            data.list.Add(Skin("Skin10", "Coin 10", false, true, 100, "100 金币"));
            data.list.Add(Skin("Skin11", "Coin 11", false, true, 200, "200 金币"));
            data.list.Add(Skin("Skin12", "Coin 12", false, true, 300, "300 金币"));
            // Index 2 is Skin03.
            data.list[2].isDoubleSidedSkin = true;
            return data;
        }

        private static SkinConfig Skin(string id, string displayName, bool isDefault, bool isPremium, int value, string description)
        {
            var skin = Asset<SkinConfig>(id);
            skin.id = id;
            skin.name = displayName;
            skin.isDefault = isDefault;
            skin.isPremium = isPremium;
            skin.condition = new ConditionData { value = value, description = description };
            skin.icon = new Sprite { name = id };
            skin.mesh = new Mesh { name = id };
            skin.material = NewMaterial(id, Color.yellow);
            return skin;
        }

        internal static ColorSchemeMap Schemes()
        {
            var map = Asset<ColorSchemeMap>("ColorSchemeMap");
            // Day and Dusk each turn into three assets: the scheme and its floor and obstacle
            // materials.
            map.Schemes = new List<ColorSchemeData>
            {
                Scheme("Day", new Color(0.6f, 0.8f, 1f), Color.white, new Color(1f, 0.4f, 0.3f)),
                Scheme("Dusk", new Color(0.9f, 0.5f, 0.4f), new Color(0.9f, 0.8f, 0.7f), new Color(0.3f, 0.3f, 0.8f))
            };
            return map;
        }

        private static ColorSchemeData Scheme(string name, Color sky, Color floor, Color obstacle)
        {
            var scheme = Asset<ColorSchemeData>(name);
            // Fog and background both take the sky colour, so the two always match.
            scheme.FogColor = sky;
            scheme.BackgroundColor = sky;
            scheme.FloorMaterial = NewMaterial(name + "Floor", floor);
            scheme.ObstacleMaterial = NewMaterial(name + "Obstacle", obstacle);
            return scheme;
        }

        internal static CommonSegmentData CommonSegments(GameObject startNewRun, GameObject startContinueRun, GameObject revive, GameObject end)
        {
            var data = Asset<CommonSegmentData>("CommonSegments");
            // GameScene places the coin at this position when it builds it.
            data.CoinStartPosition = new Vector3(0f, 0.5f, 4f);
            data.StartNewRun = startNewRun;
            data.StartContinueRun = startContinueRun;
            data.Revive = revive;
            data.End = end;
            return data;
        }

        /// <summary>
        /// Level 1 runs the basic pack in order; levels 2-3 and then every later level mix the basic
        /// and the boost packs at random.
        /// </summary>
        internal static LevelListData LevelList(List<GameObject> basics, List<GameObject> boosts)
        {
            var basicsInOrder = SegmentList("Basics", ShuffleType.Linear, basics);
            var basicsMixed = SegmentList("BasicsMixed", ShuffleType.Random, basics);
            var boostsMixed = SegmentList("Boosts", ShuffleType.Random, boosts);

            var list = Asset<LevelListData>("LevelList");
            // The three generators cover 1, 2 and 1 levels in turn. The first has 0 to 0 segments
            // and draws only from the ordered basics. The second has 4 to 5 segments weighted
            // 60/40 between basics and boosts. The third has 6 to 8 segments weighted 50/50. The
            // second and third share the same two mixed pack assets.
            list.Levels = new List<LevelGeneratorData>
            {
                Generator(1, 0, 0, Package(100, basicsInOrder)),
                Generator(2, 4, 5, Package(60, basicsMixed), Package(40, boostsMixed)),
                Generator(1, 6, 8, Package(50, basicsMixed), Package(50, boostsMixed))
            };
            list.currencyData = Asset<LevelListCurrencyData>("LevelListCurrency");
            // Ranges meet end to end, each startLevel one past the previous endLevel: 0, 1–4 and
            // 5–1000. coinAmount rises from 5 to 8 to 12, and amountVariance from 1 to 3.
            list.currencyData.coinIntervals = new List<CoinsPerLevelInterval>
            {
                new CoinsPerLevelInterval { startLevel = 0, endLevel = 0, coinAmount = 5, amountVariance = 1 },
                new CoinsPerLevelInterval { startLevel = 1, endLevel = 4, coinAmount = 8, amountVariance = 2 },
                new CoinsPerLevelInterval { startLevel = 5, endLevel = 1000, coinAmount = 12, amountVariance = 3 }
            };
            return list;
        }

        private static SegmentListData SegmentList(string name, ShuffleType shuffle, List<GameObject> segments)
        {
            var list = Asset<SegmentListData>(name);
            list.Shuffle = shuffle;
            // Copies the list, so Basics and BasicsMixed hold separate Lists; the segment
            // GameObjects in them are the same objects.
            list.Segments = new List<GameObject>(segments);
            return list;
        }

        private static LevelGeneratorData Generator(int levelRange, int minSegments, int maxSegments, params LevelSegmentListData[] packages)
        {
            return new LevelGeneratorData
            {
                LevelRange = levelRange,
                SegmentCount = new RandomInt { Min = minSegments, Max = maxSegments },
                Packages = new List<LevelSegmentListData>(packages)
            };
        }

        private static LevelSegmentListData Package(int weight, SegmentListData target)
        {
            return new LevelSegmentListData { Weight = weight, Target = target };
        }

        /// <summary>
        /// The share texts and store link (a placeholder address); no revive score threshold, and
        /// each in-app item is sold under its own id.
        /// </summary>
        internal static PsdkData PsdkData()
        {
            var data = Asset<PsdkData>("PsdkData");
            data.shareSubject = "CoinRush";
            data.shareBody = "Roll the coin to the end of the track!";
            data.shareHeader = "Share CoinRush";
            data.AppStoreUrl = "https://example.com/app";
            // The in-app item list is left empty.
            data.inappItems = new List<PsdkData.InappItem>();
            return data;
        }

        internal static Material NewMaterial(string name, Color color)
        {
            // Looks up the Standard shader by name on every call and gives the colour to a new
            // material.
            return new Material(Shader.Find("Standard")) { name = name, color = color };
        }

        private static T Asset<T>(string name) where T : ScriptableObject
        {
            // Every asset comes from here, so each one carries the name it was given.
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }
    }
}
