/*
 * Turns SQL command text into a SqlNode tree by loading it into one Sql92Lexer shared with its
 * Sql92Parser; a failed parse throws InvalidOperationException quoting the text.
 */
using System;
using Devart.Common;
using Devart.Connectivity.Sql.Expressions;
using System.Data.Common;

namespace Devart.Connectivity.Sql.Internal.Parser
{
	public class CommandTextParser
	{
		public CommandTextParser()
		{
			lexer = new Sql92Lexer();
			parser = new Sql92Parser(lexer);
		}

		public SqlNode Parse(string sql)
		{
			lexer.Text = sql;
			if (parser.Parse(false))
				return parser.GetCommandTree();
			else
				throw new InvalidOperationException("You have an error in your SQL syntax: '" + sql + "'.");
		}

		private Sql92Lexer lexer;
		private SqlParser parser;
	}
}
