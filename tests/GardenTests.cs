// The player's gardens (State_Simulation, State_Simulation_II): through the host's scenes and input commands.
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class GardenTests
    {
        // Steps until the splash has brought the player into the garden scene (loads it as the splash does if it has not).
        static void InGarden(string scene)
        {
            for (int i = 0; i < 600 && GameHost.SceneName != scene; i++) Engine.Step();
            if (GameHost.SceneName != scene)
            {
                TutorialManager.Instance.Init();
                SceneManager.LoadScene(scene);
            }
            TestGame.Input("frames 60");
        }

        [Fact]
        public void PlayerStartsInGardenWithCoinsAndDogs()
        {
            TestGame.StartPlayer(p => p.coin = 1234);
            InGarden("State_Simulation");
            Assert.Equal("1234", Engine.Find("HUD/Bar/Coin/Text").GetComponent<UnityEngine.UI.Text>().text);
            Assert.NotNull(Engine.Find("Gardens/Garden0/Dogs/Beagle(Clone)").GetComponent<DogBehaviour>());
            int dogs = 0;
            foreach (GardenInfo garden in PlayerDataManager.Instance.Current.gardens) dogs += garden.dogList.Count;
            Assert.Equal(dogs, Object.FindObjectsOfType<DogBehaviour>().Length);
        }
    }
}
