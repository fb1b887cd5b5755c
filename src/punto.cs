/*
 * Checkpoint trigger that advances cars along the route, counts laps and works out race positions.
 * mypunto is this checkpoint's index; a car entering it in order gets its target moved to the next
 * route point. A car already past this checkpoint is counted as going the wrong way. conteo
 * records the order of arrival here and restarts after every car has passed. Until the human car
 * passes, each later computer car that reaches the player's position pushes the human back one
 * place.
 */
using UnityEngine;

public class punto : MonoBehaviour
{
    public int mypunto;
    /// <summary>
    /// Arrival counter; it becomes the position of the car that just arrived.
    /// </summary>
    int conteo;
    /// <summary>
    /// Once set by the human car it stays true, so position bumps stop for the rest of the race.
    /// </summary>
    bool playerpass;

    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        PlayerCar car = other.gameObject.GetComponent<PlayerCar>();

        if (car != null)
        {
            // True while the car hasn't passed this checkpoint: for mypunto 5, a car with point 3
            // moves to point 6.
            if (car.point < (mypunto + 1))
            {
                car.wrongway = 0;

                conteo++;
                car.point = mypunto + 1;
                car.position = conteo;

                // Wraps at the route's end: with 39 points, mypunto 37 sets point 38, and since
                // 38+1 >= 39 the point becomes 0 and the lap count goes up.
                if ((car.point + 1) >= PlayerCar.puntos.Length)
                {
                    car.point = 0;
                    car.lap++;
                }
                // Random.Range(-10, 10) with ints gives -10 to 9, so cars aim at slightly
                // different X offsets.
                car.pointv3 = PlayerCar.puntos[car.point] + new Vector3(Random.Range(-10, 10), 0, 0);

                if (conteo == GameManager.cars.Length)
                {
                    conteo = 0;
                }

                if (car.Human)
                {
                    playerpass = true;
                    GameManager.playerpunto = mypunto;
                }

                if (!playerpass)
                {
                    // Compares this car's arrival order with the human's position and pushes the
                    // human back one place.
                    if (conteo >= GameManager.playerposicion)
                    {
                        for (int i = 0; i < GameManager.cars.Length; i++)
                        {
                            if (GameManager.cars[i].Human)
                            {
                                GameManager.cars[i].position = GameManager.cars[i].position + 1;
                            }
                        }
                    }
                }

                
            }
            else
            if (car.point > mypunto)
            {
                car.wrongway++;
                // After three wrong-way hits the car skips 10 points ahead and is reset.
                if (car.wrongway >= 3)
                {
                    car.wrongway = 0;
                    car.point += 10;
                    car.resetCar();
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
