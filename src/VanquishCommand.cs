/*
 * Console command that, during a level, queues smashing for a fraction of the Smashable objects in
 * the scene, defaulting to all of them.
 */
using ZenriVik;
using UnityEngine;

public class VanquishCommand : ConsoleCommand
{
    public VanquishCommand()
    {
        DefineArg<float>(0, "percent", false);
    }

    protected override Output Process(CommandParameters parameters)
    {
        if (LTGame.Instance == null || LTGame.Instance.Session == null || LTGame.Instance.Session.Level == null)
        {
            return Output.Fail("Valid during level only.");
        }

        var percentParam = parameters.TryGet("percent", 1.0f);

        var smashables = GameObject.FindObjectsOfType<Smashable>();

        if (smashables == null || smashables.Length == 0)
        {
            return Output.Fail("No Smashables found in this scene");
        }
        else
        {
            int smashCount = 0;
            for(int i = 0; i < smashables.Length; i++)
            {
                // Progress is the share of objects already passed, and the loop stops once it
                // exceeds percent: 0.5 over 10 objects smashes indices 0 to 5 (six), and 0 still
                // smashes one.
                float progress = (float)i / (float)smashables.Length;
                if(progress > percentParam)
                {
                    break;
                }
                smashables[i].QueueSmash();
                smashCount++;
            }

            return Output.Succeed(string.Format("Smashed {0} objects.", smashCount));
        }
    }
}
