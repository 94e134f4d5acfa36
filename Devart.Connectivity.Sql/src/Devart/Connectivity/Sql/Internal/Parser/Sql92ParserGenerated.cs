/*
 * Prediction tables for decision 36 of Sql92Parser, which the ANTLR runtime uses to decide whether
 * the optional enclosedArgumentList follows. The constructor hands the static tables to the base
 * DFA, converting min and max to characters.
 */
using Antlr.Runtime; 
using Antlr.Runtime.Tree; 

using Devart.Connectivity.Sql.Internal.Parser;
public partial class Sql92Parser : SqlParser
{
	protected class DFA36 : DFA
	{
		public DFA36( BaseRecognizer recognizer ) : base(DFA36_SpecialStateTransition)
		{
			this.recognizer = recognizer;
			this.decisionNumber = 36;
			this.eot = DFA36_eot;
			this.eof = DFA36_eof;
			this.min = System.Array.ConvertAll(DFA36_min, v => (char)v);
			this.max = System.Array.ConvertAll(DFA36_max, v => (char)v);
			this.accept = DFA36_accept;
			this.special = DFA36_special;
			this.transition = DFA36_transition;
		}

		public override string Description 
		{ 
			get 
			{ 
				return "456:15: ( enclosedArgumentList )?"; 
			} 
		}

	}

}
