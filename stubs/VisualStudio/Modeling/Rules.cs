// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>
	/// This stub has no LocalCommit value, which the SDK's TimeToFire also offers for rules that
	/// fire when the innermost transaction commits.
	/// </summary>
	public enum TimeToFire { TopLevelCommit, Inline }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RuleOnAttribute : Attribute
	{
		public RuleOnAttribute(Type typeRuleIsDefinedOn)
		{
			TypeRuleIsDefinedOn = typeRuleIsDefinedOn;
			FireTime = TimeToFire.TopLevelCommit;
		}

		public Type TypeRuleIsDefinedOn { get; private set; }
		public TimeToFire FireTime { get; set; }
	}

	public abstract class Rule
	{
	}

	public class ElementAddedEventArgs : EventArgs
	{
		public ElementAddedEventArgs(ModelElement element) { ModelElement = element; }
		public ModelElement ModelElement { get; private set; }
	}

	public class RolePlayerChangedEventArgs : EventArgs
	{
		public RolePlayerChangedEventArgs(ElementLink link) { ElementLink = link; }

		public ElementLink ElementLink { get; private set; }
	}

	public abstract class AddRule : Rule
	{
		public virtual void ElementAdded(ElementAddedEventArgs e) { }
	}

	public abstract class RolePlayerChangeRule : Rule
	{
		public virtual void RolePlayerChanged(RolePlayerChangedEventArgs e) { }
	}

	// Holds the rules of the loaded domain models (the types they list that derive from Rule, with [RuleOn]);
	// a change fires the enabled rules defined on its element's type: inline rules at once, the others when the
	// top-level transaction commits (or at once, when no transaction is open).
	public partial class RuleManager
	{
		private sealed class Entry
		{
			public Rule Rule;
			public RuleOnAttribute On;
			public bool Enabled;
		}

		private readonly Store store;
		private readonly List<Entry> entries = new List<Entry>();

		internal RuleManager(Store store)
		{
			this.store = store;
		}

		internal void AddRules(IEnumerable<Type> types)
		{
			foreach (Type type in types.Where(t => typeof(Rule).IsAssignableFrom(t) && !t.IsAbstract))
			{
				Rule rule = (Rule)Activator.CreateInstance(type, true);
				foreach (RuleOnAttribute on in type.GetCustomAttributes(typeof(RuleOnAttribute), true))
				{
					entries.Add(new Entry { Rule = rule, On = on, Enabled = true });
				}
			}
		}

		public void EnableRule(Type ruleType)
		{
			foreach (Entry entry in entries.Where(e => e.Rule.GetType() == ruleType)) entry.Enabled = true;
		}

		public void DisableRule(Type ruleType)
		{
			foreach (Entry entry in entries.Where(e => e.Rule.GetType() == ruleType)) entry.Enabled = false;
		}

		public bool IsRuleEnabled(Type ruleType)
		{
			return entries.Any(e => e.Rule.GetType() == ruleType && e.Enabled);
		}

		private void Fire<T>(ModelElement element, Action<T> action) where T : Rule
		{
			if (store.TransactionManager.RollingBack) return;
			foreach (Entry entry in entries.Where(e => e.Enabled && e.Rule is T && e.On.TypeRuleIsDefinedOn.IsInstanceOfType(element)).ToList())
			{
				T rule = (T)entry.Rule;
				Transaction transaction = store.TransactionManager.CurrentTransaction;
				// With no open transaction, this stub runs a rule at once; the SDK refuses store
				// changes made outside a transaction.
				if (entry.On.FireTime == TimeToFire.Inline || transaction == null) action(rule);
				else transaction.TopLevelTransaction.Pending.Add(() => { if (IsRuleEnabled(rule.GetType())) action(rule); });
			}
		}

		internal void ElementAdded(ModelElement element) { Fire<AddRule>(element, r => r.ElementAdded(new ElementAddedEventArgs(element))); }
		internal void RolePlayerChanged(ElementLink link)
		{
			Fire<RolePlayerChangeRule>(link, r => r.RolePlayerChanged(new RolePlayerChangedEventArgs(link)));
		}
	}

	public partial class TransactionManager
	{
		private readonly Stack<Transaction> open = new Stack<Transaction>();

		internal TransactionManager(Store store)
		{
		}

		public bool InTransaction { get { return open.Count > 0; } }
		public Transaction CurrentTransaction { get { return open.Count > 0 ? open.Peek() : null; } }
		internal bool RollingBack { get; set; }

		public Transaction BeginTransaction() { return BeginTransaction(string.Empty, false); }
		public Transaction BeginTransaction(string transactionName) { return BeginTransaction(transactionName, false); }

		public Transaction BeginTransaction(string transactionName, bool isSerializing)
		{
			Transaction transaction = new Transaction(this, CurrentTransaction, transactionName, isSerializing);
			open.Push(transaction);
			return transaction;
		}

		internal void Close(Transaction transaction)
		{
			if (CurrentTransaction != transaction) throw new InvalidOperationException("Transaction " + transaction.Name + " is not the innermost one.");
			open.Pop();
		}

		// Remembers how to undo a change, for a rollback of the open transaction.
		internal void Record(Action undo)
		{
			if (!RollingBack && open.Count > 0) open.Peek().TopLevelTransaction.Journal.Add(undo);
		}
	}

	public partial class Transaction : IDisposable
	{
		private readonly TransactionManager manager;
		private readonly int journalStart;
		internal readonly List<Action> Journal;
		internal readonly List<Action> Pending;

		internal Transaction(TransactionManager manager, Transaction parent, string name, bool isSerializing)
		{
			this.manager = manager;
			Parent = parent;
			Name = name;
			IsSerializing = isSerializing || (parent != null && parent.IsSerializing);
			Journal = parent != null ? parent.Journal : new List<Action>();
			Pending = parent != null ? parent.Pending : new List<Action>();
			journalStart = Journal.Count;
		}

		public string Name { get; private set; }
		public bool IsSerializing { get; private set; }
		public Transaction Parent { get; private set; }
		public Transaction TopLevelTransaction { get { return Parent != null ? Parent.TopLevelTransaction : this; } }
		public bool IsActive { get; private set; } = true;

		public void Commit()
		{
			if (!IsActive) return;
			if (Parent == null)
			{
				// Rules queued for the commit may change the store again, and queue more rules.
				for (int i = 0; i < Pending.Count; i++) Pending[i]();
				Pending.Clear();
			}
			IsActive = false;
			manager.Close(this);
		}

		public void Rollback()
		{
			if (!IsActive) return;
			manager.RollingBack = true;
			try
			{
				for (int i = Journal.Count - 1; i >= journalStart; i--) Journal[i]();
			}
			finally
			{
				manager.RollingBack = false;
			}
			Journal.RemoveRange(journalStart, Journal.Count - journalStart);
			if (Parent == null) Pending.Clear();
			IsActive = false;
			manager.Close(this);
		}

		public void Dispose()
		{
			if (IsActive) Rollback();
		}
	}
}
