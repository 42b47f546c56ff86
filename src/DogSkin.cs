// The 18 dog breeds (GameConsts.MAX_DOG, GameText.MEOW_PERSONALITY): skin name of the Spine art, prefab name under prefabs/ai/dogs/common/ and the id a dog is created from.
public enum DogSkin
{
    Chin,
    Papillon,
    Griffon,
    Chowchow,
    Chihuahua,
    Beagle,
    Komondor,
    Shiba,
    Dalmatian,
    Pumi,
    CotonDetuLear,
    EnglishSheepdog,
    Rottweiler,
    Bull,
    Corgi,
    Poodle,
    Husky,
    Pug
}
