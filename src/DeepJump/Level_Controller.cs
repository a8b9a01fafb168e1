/*
 * Picks level data and floor prefabs for the jump game, and keeps two pieces of difficulty state
 * in PlayerPrefs. Get_Level returns a configured Level by its number, and for numbers above 15 it
 * rotates through levelsDefault using levelCycle, which LevelUpCallback advances. Get_FLoor reads
 * the fifteen floor probabilities of a Level and draws one floor group with
 * Get_RandomWeightedIndex, then picks a random prefab from that group. Simplify and SimplifyReset
 * keep a separate simplify level, which other code reads through Get_SimplifyLevel. Awake must run
 * before these calls so that the saved cycle and simplify values are loaded.
 */
using UnityEngine;

namespace DeepJump
{
	public class Level_Controller : MonoBehaviour
	{

		#region VARIABLES

		public static Level_Controller instance;

		[Header("_Levels_")]
		[SerializeField] private Level levelBonus;
		[SerializeField] private Level levelDefault;
		[SerializeField] private Level[] levelsDefault;
		[SerializeField] private Level[] levels;

		[Space(12)]
		[Header("_FLoors_")]
		[SerializeField] private GameObject[] goPrefFloorA1;
		[SerializeField] private GameObject[] goPrefFloorA1_W;
		[SerializeField] private GameObject[] goPrefFloorA1_B;
		[SerializeField] private GameObject[] goPrefFloorA2;

		[Space(10)]
		[SerializeField] private GameObject[] goPrefFloorB1;
		[SerializeField] private GameObject[] goPrefFloorB1_W;
		[SerializeField] private GameObject[] goPrefFloorB1_B;
		[SerializeField] private GameObject[] goPrefFloorB2;

		[Space(10)]
		[SerializeField] private GameObject[] goPrefFloorC1;
		[SerializeField] private GameObject[] goPrefFloorC1_W;
		[SerializeField] private GameObject[] goPrefFloorC1_B;
		[SerializeField] private GameObject[] goPrefFloorC2;

		[Space(10)]
		[SerializeField] private GameObject goPrefFloorD1;
		[SerializeField] private GameObject goPrefFloorE1;
		[SerializeField] private GameObject goPrefFloorF1;

		[Space(10)]
		[SerializeField] private GameObject goPrefBonus;

		/// <summary>
		/// Index into levelsDefault. LevelUpCallback keeps it in 0..2, so that array needs at least
		/// three entries.
		/// </summary>
		private int levelCycle;
		private int levelSimplify;
		/// <summary>
		/// Counts Simplify calls toward the next simplify step. It is never saved, so it starts at
		/// zero in each session.
		/// </summary>
		private int countToSimplify;
		#endregion

		#region UNITY FUNCTIONS

		void Awake()
		{
			instance = this;

			// The level key serves here only as a first-run marker. The three keys are seeded
			// together so the reads below always find values.
			if (!PlayerPrefs.HasKey("gameplay.level"))
			{
				PlayerPrefs.SetInt("gameplay.level", 1); 
				PlayerPrefs.SetInt("gameplay.levelCycle", 0);
				PlayerPrefs.SetInt("gameplay.levelSimplify", 0);
			}

			levelCycle = PlayerPrefs.GetInt("gameplay.levelCycle");
			levelSimplify = PlayerPrefs.GetInt("gameplay.levelSimplify");
		}

		#endregion

		#region PUBLIC FUNCTIONS

		public Level Get_Level(int _level)
		{
			// An exact match on the level field wins even above 15, so a configured level always
			// beats the rotation.
			for(int i=0; i<levels.Length; i++)
			{
				if(_level == levels[i].level) return levels[i];
			}

			//если больше данного левела, то в цикле будут повторяться 
			//1 - 15 с изменением количества жизней
			if(_level > 15)
			{
				// A level above 15 with no entry takes the preset chosen by levelCycle, which runs
				// 0, 1, 2 and then back to 0 over successive level-ups above 15.
				return levelsDefault[levelCycle];
			}

			return levelDefault;
		}

		public Level Get_LevelBonus()
		{
			return levelBonus;
		}

		public GameObject Get_FLoor(Level _levelData)
		{
			//вероятности выпадения полов
			float[] RandArray = new float[]{
				_levelData.probabilityA1,
				_levelData.probabilityA1_W,
				_levelData.probabilityA1_B,
				_levelData.probabilityA2,

				_levelData.probabilityB1,
				_levelData.probabilityB1_W,
				_levelData.probabilityB1_B,
				_levelData.probabilityB2,

				_levelData.probabilityC1,
				_levelData.probabilityC1_W,
				_levelData.probabilityC1_B,
				_levelData.probabilityC2,

				_levelData.probabilityD1,
				_levelData.probabilityE1,
				_levelData.probabilityF1
			};

			// The array order fixes the case numbers below: entry k of RandArray is the weight of
			// case k. Adding a floor type means changing both the array and the switch in step.
			switch(Get_RandomWeightedIndex(RandArray))
			{
				case 0:
					return goPrefFloorA1[ Random.Range(0, goPrefFloorA1.Length) ];
				case 1:
					return goPrefFloorA1_W[ Random.Range(0, goPrefFloorA1_W.Length) ];
				case 2:
					return goPrefFloorA1_B[ Random.Range(0, goPrefFloorA1_B.Length) ];
				case 3:
					return goPrefFloorA2[ Random.Range(0, goPrefFloorA2.Length) ];
				case 4:
					return goPrefFloorB1[ Random.Range(0, goPrefFloorB1.Length) ];
				case 5:
					return goPrefFloorB1_W[ Random.Range(0, goPrefFloorB1_W.Length) ];
				case 6:
					return goPrefFloorB1_B[ Random.Range(0, goPrefFloorB1_B.Length) ];
				case 7:
					return goPrefFloorB2[ Random.Range(0, goPrefFloorB2.Length) ];
				case 8:
					return goPrefFloorC1[ Random.Range(0, goPrefFloorC1.Length) ];
				case 9:
					return goPrefFloorC1_W[ Random.Range(0, goPrefFloorC1_W.Length) ];
				case 10:
					return goPrefFloorC1_B[ Random.Range(0, goPrefFloorC1_B.Length) ];
				case 11:
					return goPrefFloorC2[ Random.Range(0, goPrefFloorC2.Length) ];
				// The D, E and F groups are single prefabs, so there is no random pick inside the
				// group.
				case 12:
					return goPrefFloorD1;
				case 13:
					return goPrefFloorE1;
				case 14:
					return goPrefFloorF1;
				default:
					return null;
			}
		}

		public GameObject Get_FirstFloor()
		{
			return goPrefFloorA1[ Random.Range(0, goPrefFloorA1.Length) ]; 
		}

		public GameObject Get_FloorBonus()
		{
			return goPrefBonus;
		}

		/// <summary>
		/// Цикл сложности
		/// </summary>
		public void LevelUpCallback(int _level)
		{
			//сброс упрощения
			SimplifyReset();

			// Simplification is cleared on every level-up, including levels up to 15, before this
			// early return.
			if(_level <= 15) return;
			else
			{
				// Only levels above 15 advance the cycle. With levelCycle at 2, the next such
				// level-up wraps it to 0.
				levelCycle++;
				if(levelCycle > 2) levelCycle = 0;

				PlayerPrefs.SetInt("gameplay.levelCycle", levelCycle);
			}
		}

		public void Simplify()
		{
			countToSimplify++;

			// Every third call raises levelSimplify by one. Calls 1 and 2 only count, and call 3
			// resets the counter and saves the new level.
			if(countToSimplify > 2)
			{
				countToSimplify = 0;
				levelSimplify ++;

				PlayerPrefs.SetInt("gameplay.levelSimplify", levelSimplify);
			}
		}

		public void SimplifyReset()
		{
			countToSimplify = 0;
			levelSimplify = 0;
			PlayerPrefs.SetInt("gameplay.levelSimplify", 0);
		}

		public int Get_SimplifyLevel()
		{
			return levelSimplify;
		}
		#endregion

		#region PRIVATE FUNCTIONS

		//выбор пола
		//рандом для неравных значений
		private int Get_RandomWeightedIndex(float[] weights)
		{  
		    // Получаем сумму всех весов.
		    float weightSum = 0.0f;  
		    int arrayLength = weights.Length;  

		    for (int i = 0; i < arrayLength; ++i) 
		    {  
		        weightSum += weights[i];  
		    }  

		    // Получаем случайное число в диапазоне от 0 до weightSum.
		    int index = 0; // в случае ошибки будет выбран первый вариант  
		    int lastIndex = arrayLength - 1;  

		    // Each step tests the current option against the remaining total, which gives each
		    // option its weight divided by the total. With weights {1,1,2} the sum is 4, so index
		    // 0 wins if Random.Range(0,4) < 1, a 25% chance. Otherwise the sum becomes 3, and
		    // index 1 wins if Random.Range(0,3) < 1, which is 1/3 of the remaining 75%, so 25%.
		    // Otherwise index 2 is returned untested, 50%.
		    while ( index < lastIndex ) 
		    {  
		        // Смотрим, не выпал ли данный вариант.
		        if ( Random.Range(0.0f, weightSum) < weights[index] ) 
		        {  
		            return index;  
		        }  

		        // Вычитаем из weightSum вес данного варианта и переходим к следующему.  
		        weightSum -= weights[index++];  
		    }

		    // The last index needs no test. It is also the result when all weights are zero, since
		    // Random.Range(0,0) gives 0, and 0 is not less than a zero weight.
		    return index;  
		}  
		#endregion
	}
}
