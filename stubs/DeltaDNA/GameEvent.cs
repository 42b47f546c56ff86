// Stand-in for the DeltaDNA SDK's event builders: GameEvent, Transaction, Product and Engagement keep their name
// and parameters as DeltaDNA would send them.
using System.Collections.Generic;

namespace DeltaDNA
{
    public class GameEvent
    {
        public readonly string Name;
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        public GameEvent(string name)
        {
            Name = name;
        }

        public GameEvent AddParam(string key, object value)
        {
            Parameters[key] = value;
            return this;
        }
    }

    public class Transaction : GameEvent
    {
        public Transaction(string name, string type, Product productsReceived, Product productsSpent) : base("transaction")
        {
            AddParam("transactionName", name);
            AddParam("transactionType", type);
            AddParam("productsReceived", productsReceived.Parameters);
            AddParam("productsSpent", productsSpent.Parameters);
        }

        public Transaction SetServer(string server)
        {
            AddParam("transactionServer", server);
            return this;
        }

        public Transaction SetReceipt(string receipt)
        {
            AddParam("transactionReceipt", receipt);
            return this;
        }
    }

    public class Product
    {
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        public Product AddItem(string name, string type, int amount)
        {
            if (!Parameters.ContainsKey("items"))
            {
                Parameters["items"] = new List<object>();
            }
            ((List<object>)Parameters["items"]).Add(new Dictionary<string, object> { { "item", new Dictionary<string, object> { { "itemName", name }, { "itemType", type }, { "itemAmount", amount } } } });
            return this;
        }

        public Product SetRealCurrency(string type, int amount)
        {
            Parameters["realCurrency"] = new Dictionary<string, object> { { "realCurrencyType", type }, { "realCurrencyAmount", amount } };
            return this;
        }
    }

    public class Engagement
    {
        public readonly string DecisionPoint;
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        public Engagement(string decisionPoint)
        {
            DecisionPoint = decisionPoint;
        }

        public Engagement AddParam(string key, object value)
        {
            Parameters[key] = value;
            return this;
        }
    }
}
