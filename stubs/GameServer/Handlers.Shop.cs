// Part of the game-server stand-in: the shop (12001 list, 12002 buy, 12003 refresh) and gold training (1005 jixun).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// A shop offer: category 1 gold pack (id, price in RMB, gold); 2 hero fragments for gold (base
    /// price, discount in percent, VIP level needed); 3 an arena item for arena points; 4 hero
    /// fragments for souls.
    /// </summary>
    public class ShopGoods
    {
        public int id;
        public int category;
        public int gold;
        public int price;
        public int discount = 100;
        public int vip;
        public int heroid;
        public int num;
        public int itemid;
        public string itemname;
    }

    /// <summary>One offer on a character's shelf: the goods it shows and whether it was bought.</summary>
    public class ShopRow
    {
        public int id;
        public int category;
        public int goods;
        public int isbuy;
    }

    public class BagItem
    {
        public int itemid;
        public int num;
    }

    public partial class State
    {
        public List<ShopGoods> goldPacks = new List<ShopGoods>();
        public List<ShopGoods> shopGoods = new List<ShopGoods>();
        /// <summary>Hours of the day at which the shelves of categories 2 to 4 are renewed.</summary>
        public int[] shopHours = new int[0];
        public int shopRows = 4;
        public int shopRefreshGold = 50;
        /// <summary>Gold of one jixun: this many seconds of the character's online gold.</summary>
        public int jixunSeconds = 3600;
    }

    public partial class Character
    {
        public List<ShopRow> shop = new List<ShopRow>();
        /// <summary>Unix seconds at which the shelves are renewed next (0 = not made yet).</summary>
        public long shopnext;
        /// <summary>Per category, how many times its shelf was renewed (picks the goods shown).</summary>
        public int[] shoprounds = new int[5];
        public List<BagItem> bagitems = new List<BagItem>();
    }

    public partial class Server
    {
        [Cmd(12001)]
        object GetShopInfo(Session s, JsonData req)
        {
            Character c = Me(s, req);
            int category = Int(req, "shopCategory", 0);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            if (category < 1 || category > 4)
            {
                return Fail("商店不存在");
            }
            return _ShopReply(c, category);
        }

        [Cmd(12002)]
        object BuyShopSp(Session s, JsonData req)
        {
            Character c = Me(s, req);
            int category = Int(req, "shopCategory", 0);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            if (category < 2 || category > 4)
            {
                return Fail("该商品不能购买");
            }
            _RenewShelves(c);
            ShopRow row = c.shop.Find(r => r.id == Int(req, "itemId", 0) && r.category == category);
            ShopGoods g = row == null ? null : State.shopGoods.Find(x => x.id == row.goods);
            if (g == null)
            {
                return Fail("商品已下架");
            }
            if (row.isbuy == 1)
            {
                return Fail("该商品已购买");
            }
            _AddOnlineGold(c, req);
            int price = _Price(g);
            if (category == 2 && c.gold < price)
            {
                return Fail("金币不足");
            }
            if (category == 2 && c.viptype < g.vip)
            {
                return Fail("VIP等级不足");
            }
            if (category == 3 && c.jjcgold < price)
            {
                return Fail("竞技点不足");
            }
            if (category == 4 && c.smeltnum < price)
            {
                return Fail("球魂不足");
            }
            if (category == 2)
            {
                c.gold -= price;
            }
            else if (category == 3)
            {
                c.jjcgold -= price;
            }
            else
            {
                c.smeltnum -= price;
            }
            row.isbuy = 1;
            if (category == 3)
            {
                BagItem item = c.bagitems.Find(i => i.itemid == g.itemid);
                if (item == null)
                {
                    item = new BagItem();
                    item.itemid = g.itemid;
                    c.bagitems.Add(item);
                }
                item.num += g.num;
            }
            else
            {
                Fragment f = c.fragments.Find(x => x.tid == g.heroid);
                if (f == null)
                {
                    f = new Fragment();
                    f.tid = g.heroid;
                    c.fragments.Add(f);
                }
                f.num += g.num;
            }
            return _ShopReply(c, category);
        }

        /// <summary>
        /// New goods on a fragment shelf (2 or 4) for gold.
        /// </summary>
        [Cmd(12003)]
        object RefreshShopSp(Session s, JsonData req)
        {
            Character c = Me(s, req);
            int category = Int(req, "shopCategory", 0);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            if (category != 2 && category != 4)
            {
                return Fail("该商店不能刷新");
            }
            _AddOnlineGold(c, req);
            if (c.gold < State.shopRefreshGold)
            {
                return Fail("金币不足");
            }
            _RenewShelves(c);
            c.gold -= State.shopRefreshGold;
            c.shoprounds[category]++;
            _FillShelf(c, category);
            return _ShopReply(c, category);
        }

        /// <summary>
        /// Jixun (gold training): one use spent, the gold of jixunSeconds of online gold added.
        /// </summary>
        [Cmd(1005)]
        object JiXun(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            if (c.jxnum <= 0)
            {
                return Fail("您剩余的集训时间不足");
            }
            long gold = (long)Math.Max(1, c.clggold) * State.jixunSeconds;
            c.jxnum--;
            c.gold += gold;
            Data_JiXun_R r = new Data_JiXun_R();
            r.result = true;
            r.message = "";
            r.data = new Data_JiXun_R.Data();
            r.data.jxgold = gold.ToString();
            return r;
        }

        void _AddOnlineGold(Character c, JsonData req)
        {
            int online = Int(req, "onlinegold", 0);
            if (online > 0)
            {
                c.gold += online;
            }
        }

        int _Price(ShopGoods g)
        {
            return g.category == 2 ? g.price * g.discount / 100 : g.price;
        }

        /// <summary>
        /// At a refresh hour every shelf gets new goods; the next refresh hour is remembered.
        /// </summary>
        void _RenewShelves(Character c)
        {
            long now = State.Now();
            if (c.shopnext > now)
            {
                return;
            }
            if (c.shopnext > 0)
            {
                for (int k = 2; k <= 4; k++)
                {
                    c.shoprounds[k]++;
                }
            }
            DateTime next = DateTime.Now.Date.AddDays(1).AddHours(State.shopHours.Length > 0 ? State.shopHours[0] : 0);
            foreach (int h in State.shopHours)
            {
                DateTime t = DateTime.Now.Date.AddHours(h);
                if (t > DateTime.Now && t < next)
                {
                    next = t;
                }
            }
            c.shopnext = new DateTimeOffset(next).ToUnixTimeSeconds();
            for (int k = 2; k <= 4; k++)
            {
                _FillShelf(c, k);
            }
        }

        /// <summary>
        /// The shelf of a category: shopRows goods of its catalogue, starting where its round points.
        /// </summary>
        void _FillShelf(Character c, int category)
        {
            c.shop.RemoveAll(r => r.category == category);
            List<ShopGoods> pool = State.shopGoods.FindAll(g => g.category == category);
            for (int i = 0; i < Math.Min(State.shopRows, pool.Count); i++)
            {
                ShopRow row = new ShopRow();
                row.id = State.NextId();
                row.category = category;
                row.goods = pool[(c.shoprounds[category] * State.shopRows + i) % pool.Count].id;
                c.shop.Add(row);
            }
        }

        Data_GetShopInfo_R _ShopReply(Character c, int category)
        {
            Data_GetShopInfo_R r = new Data_GetShopInfo_R();
            r.result = true;
            r.message = "";
            r.category = category;
            r.data = new Data_GetShopInfo_R.Data();
            r.data.smeltnum = c.smeltnum;
            List<Data_GetShopInfo_R.shopinfo> list = new List<Data_GetShopInfo_R.shopinfo>();
            if (category == 1)
            {
                foreach (ShopGoods g in State.goldPacks)
                {
                    list.Add(_ShopInfo(g.id, g, 0));
                }
            }
            else
            {
                _RenewShelves(c);
                r.data.nextrft = DateTimeOffset.FromUnixTimeSeconds(c.shopnext).LocalDateTime.Hour;
                foreach (ShopRow row in c.shop)
                {
                    ShopGoods g = State.shopGoods.Find(x => x.id == row.goods);
                    if (row.category == category && g != null)
                    {
                        list.Add(_ShopInfo(row.id, g, row.isbuy));
                    }
                }
            }
            r.data.shopinfo = list.ToArray();
            return r;
        }

        Data_GetShopInfo_R.shopinfo _ShopInfo(int id, ShopGoods g, int isbuy)
        {
            Data_GetShopInfo_R.shopinfo e = new Data_GetShopInfo_R.shopinfo();
            HeroTemplate t = State.FindTemplate(g.heroid);
            e.id = id;
            e.gold = g.gold;
            e.price = _Price(g);
            e.heroid = g.heroid;
            e.heroname = t != null ? t.name : "";
            e.isbuy = isbuy;
            e.discount = g.discount;
            e.vip = g.vip;
            e.num = g.num;
            e.itemid = g.itemid;
            e.itemname = g.itemname ?? "";
            return e;
        }
    }
}
