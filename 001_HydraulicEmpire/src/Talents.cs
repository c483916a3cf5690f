/*
 * Holds a hero's talent ranks in a list indexed by talent id minus one, plus counts of available
 * and spent points. The code treats ids 1–3, 4–6 and 7–9 as rows. IncreaseTalent and CheckLocked
 * require the talent before one in a row to have a rank, and DecreaseTalent avoids lowering a
 * talent that later ones in its row rely on. GenerateTalentData writes the ranks as an XML
 * fragment, and RespecTree refunds points based on the save's hero level.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Hydraulic_Empire
{
    public class Talents
    {
        #region Variable Declaration

        private int pointsAvailable;
        private int pointsSpent;
        private int numOfTalents;
        private int treeWidth;
        private int treeHeight;

        public List<int> talents = new List<int>();

        #endregion

        public Talents(int TALENTSCOUNT, int TREEWIDTH, int TREEHEIGHT)
        {
            treeWidth = TREEWIDTH;
            treeHeight = TREEHEIGHT;
            pointsAvailable = 0;
            pointsSpent = 0;
            numOfTalents = TALENTSCOUNT;
            InitializeTalents(numOfTalents);
        }

        #region Properties
        public int TalentPoints
        {
            get{ return pointsAvailable;}
            set { pointsAvailable = value; }   
        }

        public int TalentsSpent
        {
            get { return pointsSpent; }
            set { pointsSpent = value; }
        }

        #endregion

        /// <summary>
        /// Sets pointsSpent to the sum of all ranks, so ranks 2, 1 and 0 give 3. pointsAvailable is
        /// left unchanged.
        /// </summary>
        public void CalculateSpentPoints()
        {
            int tempNum = 0;
            for (int i = 0; i < talents.Count; i++)
            {
                tempNum += talents[i];
            }
            pointsSpent = tempNum;
        }

        public bool CheckLocked(int TALENTID)
        {
            // Talents 1, 4 and 7 are never locked; the others are locked while the talent before
            // them has rank 0. This check reads the saved hero's talents, not this instance's
            // list.
            if (TALENTID != 1 && TALENTID != 4 && TALENTID != 7)
            {
                if (GameGlobals.save.heroTalents.talents[TALENTID - 2] == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        public void DecreaseTalent(int tID)
        {
            bool talentRow = false;
            bool talentStopped = false;
            // Talents 3, 6 and 9 can always drop a rank; talents 2, 5 and 8 can drop one only
            // while the next talent is at 0.
            if (tID == 3 || tID == 6 || tID == 9)
            {
                talentRow = true;
            }
            else if (tID == 2 || tID == 5 || tID == 8)
            {
                talentStopped = true;
            }

            if (talents[tID - 1] > 0 && talentRow == true)
            {
                talents[tID - 1]--;
                pointsSpent--;
                pointsAvailable++;
            }
            else if (talents[tID - 1] > 0 && talentStopped != false && talents[tID] == 0)
            {
                talents[tID - 1]--;
                pointsSpent--;
                pointsAvailable++;
            }
            else if (talents[tID - 1] > 0 && talents[tID] == 0 && talents[tID + 1] == 0 || talents[tID - 1] > 1)
            {
                talents[tID - 1]--;
                pointsSpent--;
                pointsAvailable++;
            }
        }

        public string GenerateTalentData()
        {
            string output = "<T>";
            for (int i = 0; i < numOfTalents; i++)
            {
                // Talent 1 at rank 2 writes <t id ='1'>2</t> inside the enclosing <T> element.
                output +=  "<t id ='"+ (i + 1)+ "'>" + talents[i] + "</t>";

            }
            output += "</T>";
            return output;
        }

        public void IncreaseTalent(int tID)
        {
            bool talentRow = false;
            if (tID == 1 || tID == 4 || tID == 7)
            {
                talentRow = true;
            }

            // Ranks are capped at 5, and each step moves one point from available to spent.
            // Talents that do not start a row also need a rank in the talent before them.
            if (pointsAvailable > 0 && talentRow != false && talents[tID - 1] < 5)
            {
                talents[tID - 1]++;
                pointsSpent++;
                pointsAvailable--;
            }
            else if (pointsAvailable > 0 && talentRow == false && talents[tID - 2] != 0 && talents[tID - 1] < 5)
            {
                talents[tID - 1]++;
                pointsSpent++;
                pointsAvailable--;
            }

        }

        public void InitializeTalents(int NUMBEROFTALENTS)
        {
            for (int i = 0; i < NUMBEROFTALENTS; i++)
            {
                talents.Add(0);
            }
        }

        public void RespecTree()
        {
            for (int i = 0; i < talents.Count; i++)
            {
                talents[i] = 0;
            }
            pointsSpent = 0;
            // Every point is refunded, with one point available per hero level in the save.
            pointsAvailable = GameGlobals.save.heroLevel;
        }

    }
}
