// Stand-in for the game server's database: the accounts, their knights, paid items, cleared photo quests, coin
// balances and the in-app purchases already granted, kept in memory for as long as the server runs. The server's
// own master data (gacha price, coin-priced items, store products) sits beside it in GameCatalog.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Telrinia.Server
{
    /// <summary>The server's master data: what the gacha draws and costs, item prices in coins, store products.</summary>
    public static class GameCatalog
    {
        /// <summary>CharacterMasterType.Mike: the knight every new account starts with.</summary>
        public const int DefaultCharacter = 1;

        /// <summary>The CharacterMasterType values the gacha draws from (Mike .. Dachshund).</summary>
        public static readonly IReadOnlyList<int> Characters = Enumerable.Range(1, 12).ToList();

        public const int GachaPrice = 50;

        /// <summary>Coins (the game's gacha points) a newly cleared photo quest gives: every quest's reward is 10 points.</summary>
        public const int PhotoQuestPoints = 10;

        /// <summary>Items sold for coins, by item id (ItemType.Value).</summary>
        public static readonly IReadOnlyDictionary<int, int> ItemCoinPrices = new Dictionary<int, int>
        {
            { 1040, 10 },
        };

        /// <summary>Coins granted by each in-app purchase product (store product id).</summary>
        public static readonly IReadOnlyDictionary<string, int> ProductCoins = new Dictionary<string, int>
        {
            { "jp.co.lanvetro.telrinia.coin_25", 25 },
            { "jp.co.lanvetro.telrinia.coin_50", 50 },
            { "jp.co.lanvetro.telrinia.coin_225", 250 },
            { "jp.co.lanvetro.telrinia.coin_625", 750 },
        };
    }

    public sealed class PaidItem
    {
        internal PaidItem(int userItemId, int itemId, bool consumed)
        {
            UserItemId = userItemId;
            ItemId = itemId;
            Consumed = consumed;
        }

        public int UserItemId { get; }
        public int ItemId { get; }
        public bool Consumed { get; internal set; }

        internal PaidItem Copy() => new PaidItem(UserItemId, ItemId, Consumed);
    }

    /// <summary>One player account. Reads from <see cref="GameStore"/> hand out copies.</summary>
    public sealed class Account
    {
        internal readonly List<int> CharacterList = new List<int>();
        internal readonly List<PaidItem> ItemList = new List<PaidItem>();
        internal readonly SortedSet<int> PhotoQuestSet = new SortedSet<int>();
        internal readonly List<string> TransactionList = new List<string>();

        internal Account(string identify, string secret, string platform, DateTime createdAt)
        {
            Identify = identify;
            Secret = secret;
            Platform = platform;
            CreatedAt = createdAt;
        }

        public string Identify { get; }
        public string Secret { get; }
        public string Platform { get; }
        public DateTime CreatedAt { get; }
        public int Coins { get; internal set; }

        /// <summary>Owned knights as CharacterMasterType values, in the order they were gained.</summary>
        public IReadOnlyList<int> Characters => CharacterList;
        public IReadOnlyList<PaidItem> Items => ItemList;
        public IReadOnlyCollection<int> PhotoQuests => PhotoQuestSet;
        /// <summary>The in-app purchase transactions whose coins were granted.</summary>
        public IReadOnlyList<string> Transactions => TransactionList;

        internal Account Copy()
        {
            var copy = new Account(Identify, Secret, Platform, CreatedAt) { Coins = Coins };
            copy.CharacterList.AddRange(CharacterList);
            copy.ItemList.AddRange(ItemList.Select(i => i.Copy()));
            copy.PhotoQuestSet.UnionWith(PhotoQuestSet);
            copy.TransactionList.AddRange(TransactionList);
            return copy;
        }
    }

    internal enum PaymentOutcome
    {
        Done,
        NotEnoughMoney,
        UnknownItem,
    }

    /// <summary>The accounts in memory. Every change runs under one lock, as one database transaction would.</summary>
    public sealed class GameStore
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> _grantedTransactions = new Dictionary<string, Account>();
        private readonly Random _random;
        private int _lastUserItemId;

        internal GameStore(int? seed)
        {
            _random = seed.HasValue ? new Random(seed.Value) : new Random();
        }

        /// <summary>Coins a newly created account starts with.</summary>
        public int NewAccountCoins { get; set; }

        /// <summary>Copies of all accounts, oldest first.</summary>
        public IReadOnlyList<Account> Accounts
        {
            get
            {
                lock (_lock)
                {
                    return _accounts.Values.OrderBy(a => a.CreatedAt).Select(a => a.Copy()).ToList();
                }
            }
        }

        /// <summary>A copy of the account, or null.</summary>
        public Account Find(string identify)
        {
            lock (_lock)
            {
                return identify != null && _accounts.TryGetValue(identify, out var account) ? account.Copy() : null;
            }
        }

        public void SetCoins(string identify, int coins)
        {
            if (coins < 0) throw new ArgumentOutOfRangeException(nameof(coins));
            lock (_lock)
            {
                if (!_accounts.TryGetValue(identify, out var account))
                {
                    throw new ArgumentException("no account " + identify, nameof(identify));
                }
                account.Coins = coins;
            }
        }

        public void SetCoins(int coins)
        {
            if (coins < 0) throw new ArgumentOutOfRangeException(nameof(coins));
            lock (_lock)
            {
                foreach (var account in _accounts.Values)
                {
                    account.Coins = coins;
                }
            }
        }

        internal Account CreateAccount(string platform)
        {
            lock (_lock)
            {
                string identify;
                do
                {
                    identify = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
                } while (_accounts.ContainsKey(identify));
                var secret = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
                var account = new Account(identify, secret, platform, DateTime.UtcNow) { Coins = NewAccountCoins };
                account.CharacterList.Add(GameCatalog.DefaultCharacter);
                _accounts.Add(identify, account);
                return account.Copy();
            }
        }

        internal string SecretOf(string identify)
        {
            lock (_lock)
            {
                return _accounts.TryGetValue(identify, out var account) ? account.Secret : null;
            }
        }

        /// <summary>Charges the gacha price and adds a randomly drawn knight. Null when coins are short.</summary>
        internal int? DrawCharacter(string identify, out Account after)
        {
            lock (_lock)
            {
                var account = _accounts[identify];
                after = account.Copy();
                if (account.Coins < GameCatalog.GachaPrice)
                {
                    return null;
                }
                var character = GameCatalog.Characters[_random.Next(GameCatalog.Characters.Count)];
                account.Coins -= GameCatalog.GachaPrice;
                account.CharacterList.Add(character);
                after = account.Copy();
                return character;
            }
        }

        /// <summary>Charges the item's coin price and records a new paid item.</summary>
        internal PaymentOutcome BuyItem(string identify, int itemId, out Account after)
        {
            lock (_lock)
            {
                var account = _accounts[identify];
                after = account.Copy();
                if (!GameCatalog.ItemCoinPrices.TryGetValue(itemId, out var price))
                {
                    return PaymentOutcome.UnknownItem;
                }
                if (account.Coins < price)
                {
                    return PaymentOutcome.NotEnoughMoney;
                }
                account.Coins -= price;
                account.ItemList.Add(new PaidItem(++_lastUserItemId, itemId, false));
                after = account.Copy();
                return PaymentOutcome.Done;
            }
        }

        /// <summary>Marks the account's own paid items as consumed; ids of other accounts are ignored.</summary>
        internal void ConsumeItems(string identify, IEnumerable<int> userItemIds)
        {
            lock (_lock)
            {
                var account = _accounts[identify];
                var ids = new HashSet<int>(userItemIds);
                foreach (var item in account.ItemList.Where(i => ids.Contains(i.UserItemId)))
                {
                    item.Consumed = true;
                }
            }
        }

        /// <summary>Records the cleared photo quests and credits each one's points the first time it is sent.</summary>
        internal void ClearPhotoQuests(string identify, IEnumerable<int> photoQuestIds)
        {
            lock (_lock)
            {
                var account = _accounts[identify];
                foreach (var id in photoQuestIds.Where(id => id > 0))
                {
                    if (account.PhotoQuestSet.Add(id)) account.Coins += GameCatalog.PhotoQuestPoints;
                }
            }
        }

        /// <summary>
        /// Grants the product's coins for a verified purchase, once per transaction. False when the transaction was
        /// already granted to another account.
        /// </summary>
        internal bool GrantPurchase(string identify, string transactionId, int coins, out Account after)
        {
            lock (_lock)
            {
                var account = _accounts[identify];
                if (_grantedTransactions.TryGetValue(transactionId, out var owner))
                {
                    after = account.Copy();
                    return owner == account;
                }
                _grantedTransactions.Add(transactionId, account);
                account.TransactionList.Add(transactionId);
                account.Coins += coins;
                after = account.Copy();
                return true;
            }
        }
    }
}
