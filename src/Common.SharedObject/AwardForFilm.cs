/*
 * An award a film was nominated for or won, plus a copy of it that also carries an image path.
 * GetPertinence scores a win as 1 and a nomination as 0.
 */
namespace Common.SharedObject.Award
{
    public class AwardForFilm
    {
        public string Name { get; set; }
        public bool Won { get; set; }

        /// <summary>
        /// A won award ranks above a nomination.
        /// </summary>
        public int GetPertinence()
        {
            return Won ? 1 : 0;
        }
    }

    public class AwardForFilmWithImage : AwardForFilm
    {
        public AwardForFilmWithImage(AwardForFilm award)
        {
            Name = award.Name;
            Won = award.Won;
        }

        public string Image { get; set; }
    }
}
