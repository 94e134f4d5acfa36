/*
 * The parts of Sql92Parser that the rule files call and no file held: the set-up of the cyclic
 * DFA (dfa36, which decides whether an argument list follows a member name) and the trial
 * wrappers synpred211 and synpred453 around their fragments, built like the other synpred wrappers.
 */
using System;
using Antlr.Runtime;
using Devart.Connectivity.Sql.Internal.Parser;

public partial class Sql92Parser : SqlParser
{
    /// <summary>
    /// Creates dfa36.
    /// </summary>
    private void InitializeCyclicDFAs()
    {
        this.dfa36 = new DFA36(this);
    }

    /// <summary>
    /// dfa36's one special state (6, reached after '(' names ')') predicts the argument list, state 4
    /// of the table, as a call such as f(a) reads.
    /// </summary>
    private static int DFA36_SpecialStateTransition(DFA dfa, int s, IIntStream stream)
    {
        return 4;
    }

    // $ANTLR start "synpred211"
    public bool synpred211()
    {
        backtracking++;
        int start = input.Mark();
        synpredHelper.StartPredicate("synpred211", start, backtracking);
        try
        {
            synpred211_fragment();
        }
        catch (RecognitionException re)
        {
            Console.Error.WriteLine("impossible: " + re);
        }
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred211"

    // $ANTLR start "synpred453"
    public bool synpred453()
    {
        backtracking++;
        int start = input.Mark();
        synpredHelper.StartPredicate("synpred453", start, backtracking);
        try
        {
            synpred453_fragment();
        }
        catch (RecognitionException re)
        {
            Console.Error.WriteLine("impossible: " + re);
        }
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred453"
}
