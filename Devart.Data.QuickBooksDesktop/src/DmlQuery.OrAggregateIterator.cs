using System.Collections.Generic;
using System.Linq;

namespace Devart.Data.QuickBooksDesktop
{
  internal abstract partial class DmlQuery
  {
    internal partial class OrAggregatePlaceholder
    {
      // Collects the formatted elements of a DML request. Elements of one exclusive choice (OrAggregate name) go
      // into its node under their group; a node writes only its first group that holds anything, so the
      // request carries one alternative of each choice (e.g. Rate or RatePercent).
      internal sealed partial class OrAggregateIterator
      {
        public void Add(string value, OrAggregate orAggregate)
        {
          ChildNode node = rootNode;
          int group = 0;
          for (OrAggregate current = orAggregate; current != null; current = current.Child)
          {
            if (current.Name != node.Name)
              node = node.GetChild(group, current.Name);
            group = current.Group;
          }
          node.AddValue(group, value);
        }

        public string Build()
        {
          return rootNode.ToString();
        }

        sealed partial class ChildNode
        {
          public string Name => str;

          void Add(string name)
          {
            str = name;
          }

          string Add(List<Node> list)
          {
            return string.Concat(list.Select(n => n.ToString()));
          }

          List<Node> GetGroup(int group)
          {
            List<Node> list;
            if (!nodes.TryGetValue(group, out list))
              nodes.Add(group, list = new List<Node>());
            return list;
          }

          public ChildNode GetChild(int group, string name)
          {
            List<Node> list = GetGroup(group);
            ChildNode child = list.OfType<ChildNode>().FirstOrDefault(n => n.Name == name);
            if (child == null)
              list.Add(child = new ChildNode(name));
            return child;
          }

          public void AddValue(int group, string value)
          {
            GetGroup(group).Add(new LingNode(value));
          }
        }
      }
    }
  }
}
