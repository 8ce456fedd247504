/*
 * Validates character names and handles CJK text. checkWords accepts a name only if it is 5 to 16
 * ASCII letters or digits and matches no entry of the shared mWords array. replaceChStr and
 * HasChinese both use the code-unit range 0x4E00 to 0x9FCB, the main CJK Unified Ideographs block.
 * replaceChStr masks those characters and HasChinese only reports whether one is present. All
 * members are static and share no state except the public mWords array.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class SensitiveWord
{
    /// <summary>
    /// Public and not readonly, so any code may replace or edit entries, and checkWords reads it
    /// afresh on each call. Each entry is compiled as a regular expression, not as a literal. The
    /// match is case-sensitive, and a '.' in an entry matches any single character.
    /// </summary>
    public static string[] mWords = { "3p", "AV", "gongchandang", "weed", "minghui", "tianandoor", "tuidangepochtimes", "falun", "hongzhi", "dalailama", "freetibet", "tiananmenshijian", "TNND", "cao", "97sese", "BlowJobs", 
        "a4u", "porn", "77bbb", "a4y", "petgirl", "sm", "zuoai", "makelove", "liaoliaoxing", "louliao", "272625988", "jiqingshaofu", "tokyohot", "avgirls", "yinshui", "yindi", "jiqingshipin", "luoliao",
        "sexcrime", "yuilee", "afternoonpotauten", "flowerpillow", "twindarkness", "childprice", "specialedittion", "bet365", "mycool",
        "xt", "wg", "vo", "TM", "se", "rf", "qq", "Ji", "J8", "ic", "FL", "Fk", "fa", "dp", "cn", "CA", "bt", "Bc", "xtl", "TNN", "TMD", "sex", "RFI", "RFA",
        "nmi", "NMD", "nac", "Mai", "fal", "DJY", "dfd", "cnd", "cha", "BBC", "zhud", "WWW.", "wuyi", "twdl", "The9", "teen", "taip", "taid", "T.M.", "svdc",
        "SUCK", "shit", "Rape", "qkou", "qiyu", "qiji", "puss", "PENI", "nmis", "naiv", "nacb", "Maki", "luyi", "lius", "liuq", "lige", "lasa", "laol",
        "kouq", "ko18", "jinv", "jiba", "jian", "item", "ISIS", "http", "hmtd", "fuck", "falu", "EVEN", "duli", "dfdz", "dang", "damn", "dala", "dafa",
        "cunt", "caoB", "anna", "AIDS", "ADMI", "365g", "17da", "08xz", "zhude", "urban", "taidu", "T.M.D", "saobi", "pussy", "penis", "naive", "liuqi",
        "ligen", "ko180", "islam", "EVENT", "dalai", "caobi", "boxun", "bitch", "Baopi", "annan", "Abian", "365gn", "yuming", "xitele", "xilake", "xiao77",
        "weelaa", "WEBZEN", "wangce", "taobao", "sunwen", "sucker", "simple", "sadamu", "rivals", "renaya", "pujing", "ppt.cc", "mp3711", "mokeer", "making",
        "makesi", "luogan", "lipeng", "linken", "koukou", "incest", "huimin", "huanet", "helong", "guojia", "engesi", "dl.com", "dishun", "chenyi",
        "biaozi", "Baichi", "aomaer", "aobama", "yz55.cn", "yisilan", "xya3.cn", "xiejiao", "xdns.eu", "wstaiji", "ustibet", "unixbox", "Tringel", "tont.cn",
        "thec.cn", "t9wg.cn", "sidalin", "saqieer", "safeweb", "playboy", "paper64", "ncyh.cn", "napolun", "MyRadio", "mandela", "linbiao", "liening",
        "lidashi", "huangju", "HACKING", "Gruepin", "freenet", "freedom", "eerdeni", "e7sw.cn", "dulumen", "Discuss", "chinamz", "chenyun", "c5c8.cn",
        "bulaier", "boxilai", "BLOWJOB", "bignews", "bastard", "banchan", "asshole", "Aluoyue", "Alafate", "a33.com", "131.com", "10mb.cn", "00sm.cn",
        "yumuming", "xucaihou", "xiuau.cn", "xinsheng", "xihanuke", "xiaoquan", "wy33.com", "wanggang", "ul86.com", "txwsWind", "triangle", "tibetalk",
        "The9City", "qtoy.com", "qqsg.org", "qgqm.org", "osisa.cn", "nikesong", "nbfib.cn", "my3q.com", "majiajue", "liulijun", "lidazhao", "lianzhan",
        "kelindun", "kartt.cn", "jiaochun", "ieboy.cn", "hujintao", "hrichina", "haog8.cn", "gogo.net", "g365.net", "dajiyuan", "d666.com", "creaders",
        "chailing", "bl62.com", "baoweier", "99sa.com", "92ey.com", "88kx.com", "7mmo.com", "71ka.com", "69nb.com", "5d6d.com", "47513.cn", "37447.cn",
        "1t1t.com", "15wy.com", "13ml.net", "01gh.com", "zy666.net", "zx002.com", "zhurongji", "zhouenlai", "zhengjian", "zaixu.net", "ys168.com",
        "yeswm.com", "xyxgh.com", "xl517.com", "diaojinping", "xijinping", "wy724.com", "wubangguo", "woerkaixi", "whoyo.com", "wgbobo.cn", "wg7766.cn",
        "wenjiabao", "wanglijun", "UltraSurf", "tiananmen", "szlmgh.cn", "sunyixian", "songchuyu", "samalanqi", "renminbao", "qiangjian", "pkmmo.com",
        "pk200.com", "peacehall", "narcotics", "mosuolini", "mohanmode", "mayingjiu", "maozedong", "luxiulian", "liushaoqi", "liruihuan", "lingjihua",
        "lilanqing", "likeqiang", "lihongzhi", "lidenghui", "l2jsom.cn", "kod920.cn", "KISSMYASS", "kasiteluo", "jjdlw.com", "jiaoyimao", "jiangqing",
        "jdyou.com", "icpcn.com", "huzhiming", "huyaobang", "homexf.cn", "hexun.com", "haouse.cn", "gaolipiao", "fy371.com", "freechina", "falungong",
        "falundafa", "cvceo.com", "Crestbone", "chenzhili", "chenduxiu", "Carrefour", "bz176.com", "bwowd.com", "bobaoping", "benladeng", "bbs.pkmmo",
        "92klgh.cn", "91bysd.cn", "597ft.com", "52sxhy.cn", "52ppsa.cn", "51hdw.com", "3kwow.com", "1qmsj.com", "18900.com", "173at.com", "166578.cn",
        "158le.com", "1100y.com", "zzmysf.com", "ZHUANFALUN", "zhaoziyang", "zhanggaoli", "zengpeiyan", "yuyongkang", "yujiankang", "yejianying",
        "yaowenyuan", "yalishanda", "xyq2sf.com", "xizangduli", "wy3868.com", "wangqishan", "wanglequan", "voachinese", "vip886.com", "uu1001.com",
        "taiwanduli", "stlmbbs.cn", "sjlike.com", "shenycs.co", "renmingbao", "pengliyuan", "pengdehuai", "mpceggs.cn", "moyi520.cn", "lybbs.info",
        "liuyunshan", "liubocheng", "likeko.com", "jinzhengri", "jinzhengen", "jinricheng", "jiayyou.cn", "jiaqinglin", "jiaochuang", "jiangzemin",
        "i9game.com", "huiliangyu", "huajianmin", "heluxiaofu", "heguoqiang", "hao1788.co", "guobaxiong", "gssmtt.com", "fxjsqc.com", "fulankelin",
        "ent365.com", "duowan.com", "dolbbs.com", "dadati.com", "chunyilang", "cdream.com", "canyaa.com", "bibidu.com", "bbs.7gg.cn", "bazhuwg.cn",
        "92wydl.com", "88mysf.com", "888895.com", "8188mu.com", "661661.com", "5m5m5m.com", "54hero.com", "2feiche.cn", "202333.com", "09city.com",
        "0571qq.com", "025game.cn", "zzz.xaoh.cn", "zxsj188.com", "zhenshanren", "xuxiangqian", "www.xaoh.cn", "www.bin5.cn", "www.766.com", "wuguanzheng",
        "weijianxing", "wangzhaoguo", "wanghongwen", "triangleboy", "tangjiaxuan", "showka8.com", "shijiamouni", "rrr.xaoh.cn", "ooo.xaoh.cn", "okaygood.cn",
        "nierongzhen", "newsmth.net", "minghuinews", "mgjzybj.com", "lxsm888.com", "luoxialu.cn", "luoronghuan", "lordren.com", "lll.xaoh.cn", "lichangchun",
        "kkk.xaoh.cn", "jooplay.com", "jiayyou.com", "jiangjieshi", "ising99.com", "huashengdun", "host800.com", "haosilu.com", "gigabyte.cn", "fisonet.com",
        "Feelmistone", "eee.xaoh.cn", "cikcatv.2om", "chudianquan", "chenliangyu", "bulaoge.com", "bbs.766.com", "any2000.com", "anbeijinsan", "Abianwansui",
        "991game.com", "567567aa.cn", "51jiafen.cn", "17youle.com", "17173dl.net", "13888wg.com", "zhouyongkang", "zhouxiaokang", "zhoujiankang", "zhidian8.com",
        "zhangdejiang", "zengqinghong", "yuzhengsheng", "yaokong7.com", "xinjiangduli", "www.yhzt.org", "www.legu.com", "www.anule.cn", "www.70yx.com",
        "www.2q5q.com", "wgxiaowu.com", "sunzhongshan", "parke888.com", "Neckromancer", "langyou.info", "laichangxing", "jiangjingguo", "id666.uqc.cn",
        "falundafahao", "dengxiaoping", "chushoucihao", "chinavfx.net", "chinaliberal", "chenshuibian", "caogangchuan", "asgardcn.com", "203.0.113.74",
        "365tttyx.com", "17173yxdl.cn", "zhengjianwang", "zhangchunqiao", "youxiji888.cn", "xinwenguanzhi", "www.zy528.com", "www.zxkaku.cn", "www.zsyxhd.cn",
        "www.yxnpc.com", "www.ylteam.cn", "www.wow366.cn", "www.dy6789.cn", "www.567yx.com", "www.365jw.com", "www.315ts.net", "wangyoudl.com", "tianlong4f.cn",
        "qixingnet.com", "pcikchina.com", "menghuanxiyou", "meideweijiefu", "lamusifeierde", "jinpaopao.com", "jiangdongriji", "hypermart.net", "geocities.com",
        "gangcunxiushu", "gangcunningci", "feitengdl.com", "Clockgemstone", "chushoubenhao", "bbs.butcn.com", "aisenhaoweier", "Administrator", "51juezhan.com",
        "203.0.113.56", "1000scarf.com", "zuanshi1000.cn", "zhonghuaminguo", "www.sexwyt.com", "www.gw17173.cn", "www.gardcn.com", "www.foyeye.com", "www.99game.net",
        "www.978808.com", "www.976543.com", "webgame.com.cn", "wanwangzhiwang", "reddidi.com.cn", "Huihuangtx.com", "dongtiaoyingji", "chongxianmu.cn", "chinesenewsnet",
        "zhuanfalunADMIN", "www.wang567.com", "www.neicehao.cn", "www.maituan.com", "shanbenwushiliu", "renmindahuitang", "prettyirene.net", "lianggezhongguo",
        "jiangzhongzheng", "consignment5173", "blacksee.com.cn", "bcd.s.59764.com", "yidangzhuanzheng", "www.sf766.com.cn", "quannengshenjiao", "aaad.s.59764.com",
        "aaac.s.51524.com", "11xp.1243.net.cn", "xiaoqinzaixian.cn", "www.91wangyou.com", "www.23nice.com.cn", "tb.hi.4024.net.cn", "njgamecollege.org",
        "xiao77.1243.net.cn", "dingxiang.1249.net", "baijie.1249.net.cn", "www.gamelifeclub.cn", "digitallongking.com", "woyinwose.1243.net.cn", "dingxiang.1243.net.cn",
        "cnaicheng.1174.net.cn", "siwameitui.1274.net.cn", "niuniujidi.1174.net.cn", "sewuyuetian.1274.net.cn", "sewuyuetian.1174.net.cn", "xiao77luntan.1249.net.cn",
        "www.sanjidianying.com.cn", "1234chengren.1249.net.cn", "meiguiqingren.1274.net.cn", "lunlidianying.1274.net.cn", "chengrenmanhua.1242.net.cn", "qingsewuyuetian.1174.net.cn", 
        "huangsexiaoshuo.1242.net.cn", "chengrenwangzhi.1242.net.cn", "xingqingzhongren.1174.net.cn", "aa.yazhousetu.hi.9705.net.cn", "lunlidianyingxiazai.1174.net.cn", 
        "itnongzhuang.com2y7v.cnhwxvote.cn", "jj.pangfangwuyuetian.hi.9705.net.cn", "www.50spcombaidu1828adyou97sace.co.cc",
        "urban-rivals","UR","JB","U-R", "liusi", "6-4tianwang", "89-64cdjp", "DICK", "FLG", "Kao", "sb", "xq-wl.cn", "lyx-game.cn" };

    /// <summary>
    /// Returns a string of the same length in which every UTF-16 code unit in 0x4E00 to 0x9FCB
    /// becomes 'X'. For example, "a中b" becomes "aXb". A null str throws at ToCharArray.
    /// </summary>
    public static string replaceChStr(string str)
    {
        char[] strChar = str.ToCharArray();
        // Each position of the output is filled below, so the result always has the input's
        // length. Surrogate halves of characters outside the BMP fall outside the range and are
        // copied unchanged.
        char[] retChar = new char[strChar.Length];

        for (int i = 0; i < strChar.Length; i++)
        {
            int charUnicode = strChar[i];
            // The range is inclusive at both ends. Code units are tested one at a time, with no
            // grouping into characters.
            if (charUnicode >= 0x4e00 && charUnicode <= 0x9fcb)
            {
                retChar[i] = 'X';
            }
            else
            {
                retChar[i] = strChar[i];
            }
        }
        return new string(retChar);
    }
    /// <summary>
    /// Returns true at the first code unit in 0x4E00 to 0x9FCB. An empty string returns false, and
    /// a null string throws at ToCharArray.
    /// </summary>
    public static bool HasChinese(string str)
    {
        char[] strChar = str.ToCharArray();

        // Each char is widened to its int code value, so the range test compares numbers.
        foreach (int i in strChar)
        {
            if (i >= 0x4e00 && i <= 0x9fcb)
            {
                return true;
            }
        }

        return false;
    }
    //角色名合法性判断
    public static bool checkWords(string text)
    {
        // The length limits are inclusive: a 5-character name passes this step and a 4- or
        // 17-character name fails.
        if (text == null || text.Length < 5 || text.Length > 16)
        {
            return false;
        }

        // Only ASCII letters and digits pass, so any CJK character, space or symbol rejects the
        // name here, before the word list is checked.
        Regex r = new Regex(@"^[A-Za-z0-9]+$");
        if (!r.IsMatch(text))
        {
            return false;
        }


        // Entries are tested in array order, and the first match ends the check.
        int len = mWords.Length;
        for (int i = 0; i < len; i++)
        {
            // A new Regex is built for every entry on every call, so the cost grows with the
            // length of mWords.
            r = new Regex(mWords[i]);
            // IsMatch looks for the pattern anywhere in text, not only a whole-name match. For
            // example, "myqq123" passes the length and character checks, but contains the
            // two-letter entry "qq" and returns false. Because of the case rule, "myQQ123" is not
            // caught by that entry.
            if (r.IsMatch(text))
            {
                return false;
            }

        }
        // Reached only when the length, the character set and every list entry have all passed.
        return true;
    }
    

}
