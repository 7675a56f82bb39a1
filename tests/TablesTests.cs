/*
 * Loads each shipped table from Resources/DataBase through CsvImporter.Parser into its row class
 * and checks sample cells, so a renamed column or a changed data file breaks a named assertion.
 * Load finds the project root at run time, which keeps the tests independent of the build output
 * folder. A second test feeds a small hand-made CSV to show how the parser handles a BOM, a blank
 * line, an unparsable cell and columns the file doesn't have.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

// The shipped tables (Resources/DataBase) through CsvImporter, and how it treats bad cells.
public class TablesTests
{
    /// <summary>
    /// Climbs from the test binary's folder to the first folder holding Game.csproj; if none is
    /// found, dir becomes null and reading FullName throws.
    /// </summary>
    static T[] Load<T>(string name) where T : new()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
            dir = dir.Parent;
        // The raw bytes of "<name>.txt" are passed unchanged, so decoding and any BOM are left to
        // the parser.
        return CsvImporter.Parser<T>(File.ReadAllBytes(Path.Combine(dir.FullName, "Resources", "DataBase", name + ".txt")));
    }

    [Fact]
    public void EveryTableParsesIntoItsRowClass()
    {
        // ElementAt(1) picks the second MapData row, whose index is 2.
        Assert.Equal((2, "sewer_02", 1111, 1, 2, "Running"), Load<MapData>("MapData").Select(m => (m.index, m.mapName, m.direction, m.mapType, m.curveType, m.sceneName)).ElementAt(1));
        HeroData hero = Load<HeroData>("HeroData")[1];
        Assert.Equal((20002, "小黄", 15f, 500f, 21002, 22002), (hero.index, hero.name, hero.speed, hero.attackSpace, hero.bullet_id, hero.skill_id));
        Assert.Equal("攻击", Load<AttributeData>("AttributeData")[0].attribute_name);
        BulletData bullet = Load<BulletData>("BulletData").First(b => b.index == 21101);
        Assert.Equal((20001, 2, 3, 30f, "0"), (bullet.hero_index, bullet.bullet_type, bullet.wave_bullet_num, bullet.bullet_max_angle, Load<BulletData>("BulletData").First(b => b.index == 41001).bullet_boom_model));
        ItemData item = Load<ItemData>("ItemData").First(i => i.itemID == 10008);
        Assert.Equal((8, 3, 2), (item.itemType, item.continueSeconds, item.speedTimes));
        Assert.Equal(("monster_mayi", 22101, 41003), Load<EnemyData>("EnemyData").Select(e => (e.model_name, e.skill_id, e.bullet_id)).First());
        Assert.Equal((1, 60001), Load<DropData>("DropData").Where(d => d.drop_type == 1).Select(d => (d.drop_id, d.fragment_id)).First());
        // Each of FormationData1 to FormationData4 holds one difficulty only, equal to the file
        // number minus one, e.g. every row of FormationData3 has 2.
        for (int i = 1; i <= 4; i++)
        {
            FormationData[] formation = Load<FormationData>("FormationData" + i);
            Assert.All(formation, f => Assert.Equal(i - 1, f.diffcultyDegree));
        }
        FormationData row = Load<FormationData>("FormationData2")[3];
        // posInfo is checked only after InitFormationData has run on the row.
        row.InitFormationData();
        Assert.Equal((1, 40001, -4), (row.posInfo[1].type, row.posInfo[1].id, row.posInfo[1].xPos));
        // LevelUpData has 800 rows, one per role and level.
        Assert.Equal(800, Load<LevelUpData>("LevelUpData").Length);
        Assert.Equal(10, Load<LevelUpData>("LevelUpData").First(l => l.RoleID == 20002 && l.level == 0).level_need_num);
        FashionData dress = Load<FashionData>("FashionData").First(f => f.Dressindex == 30102);
        Assert.Equal((20001, 2, 1, 109001, "{0}{1}钻石解锁"), (dress.roleID, dress.index, dress.GetType01, dress.getID01, dress.getTypeDesc_1));
        Assert.Equal((1, 3000f, "0"), Load<SkillData>("SkillData").Where(s => s.index == 22101).Select(s => (s.front_condition, s.front_hp, s.front_once_effect)).Single());
        Assert.Equal((2, 0), Load<MapDifficultData>("MapDifficultData").Select(m => (m.difficult_2, m.type)).First());
        Assert.Equal(("攻击+{0}%", 19002), Load<PetData>("PetData").Select(p => (p.pet_describe01, p.pet_buff02_id)).First());
        ShopData shop = Load<ShopData>("ShopData").First(s => s.commodity_IndexID == 103002);
        Assert.Equal((3, 3, "iap103002", 330, 30, "0"), (shop.commodity_type, shop.consume_type, shop.IAP_IndexID, shop.Prop_numb01, shop.Prop_Addnumb01, shop.get_typeIcon5));
        Assert.Equal((4, "obstacle_barrier"), Load<ObstacleData>("ObstacleData").Where(o => o.id == 70004).Select(o => (o.entry_type, o.modelName)).Single());
        Assert.Equal((1, 111001), Load<AchievementData>("AchievementData").Select(a => (a.Achi_Type, a.AchiCommodity_IndexID)).First());
        Assert.Equal(3, Load<TipsData>("TipsData").Last().index);
        Assert.Equal((41, 6), Load<TeachData>("TeachData").Select(t => (t.index, t.big_index)).Last());
        Assert.Equal((300, 30), Load<GameParamsData>("GameParamsData").Select(g => (g.recoverStrengthTime, g.strengthMax)).Single());
        Assert.Equal(("70;100", "131004;131002"), Load<BossData>("BossData").Select(b => (b.AI1_hp_range, b.AI1_skill_array)).First());
        Assert.Equal("40001;40001;40003", Load<BossSkillData>("BossSkillData").First(s => s.index == 132003).mosterArray);
        Assert.Equal("11", Load<ProvinceData>("ProvinceData").First(p => p.province.Contains("北京")).provinceCode);
        Assert.Equal(new DateTime(2018, 3, 1), Load<RedeemCodeData>("RedeemCodeData").Last().limitDate);
    }

    [Fact]
    public void BadCellsAndMissingColumnsKeepTheDefault()
    {
        // A UTF-8 BOM, a header naming two columns, a valid row, an empty line and a row whose
        // integer cell is "x".
        byte[] csv = Encoding.UTF8.GetBytes("\uFEFF索引ID,兑换码\r\n1,A\r\n\r\nx,B\r\n");
        RedeemCodeData[] rows = CsvImporter.Parser<RedeemCodeData>(csv);
        // The empty line yields no row.
        Assert.Equal(2, rows.Length);
        // Columns missing from the header keep their defaults: null for the string, 0 for the
        // integer.
        Assert.Equal((1, "A", null, 0), (rows[0].index, rows[0].redeemCode, rows[0].type, rows[0].codeAwardID));
        // "x" can't be parsed as an integer, so index stays 0 while the row's other cell is still
        // read.
        Assert.Equal((0, "B"), (rows[1].index, rows[1].redeemCode));
    }
}
