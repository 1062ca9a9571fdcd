CREATE TABLE IF NOT EXISTS QuizQuestion (
    id INT AUTO_INCREMENT PRIMARY KEY,
    categoryId INT NOT NULL,
    question TEXT NOT NULL,
    optionA VARCHAR(500) NULL,
    optionB VARCHAR(500) NULL,
    optionC VARCHAR(500) NULL,
    optionD VARCHAR(500) NULL,
    correctAnswer VARCHAR(500) NULL,
    isActive INT NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS QuizHistory (
    id INT AUTO_INCREMENT PRIMARY KEY,
    userId INT NOT NULL,
    categoryId INT NOT NULL,
    totalQuestions INT NOT NULL,
    correctAnswers INT NOT NULL,
    score INT NOT NULL,
    attemptDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspQuizQuestionOptionInsert(IN p_categoryId INT, IN p_question TEXT,
    IN p_optionA VARCHAR(500), IN p_optionB VARCHAR(500), IN p_optionC VARCHAR(500), IN p_optionD VARCHAR(500),
    IN p_correctAnswer VARCHAR(500))
BEGIN
    INSERT INTO QuizQuestion (categoryId, question, optionA, optionB, optionC, optionD, correctAnswer)
    VALUES (p_categoryId, p_question, p_optionA, p_optionB, p_optionC, p_optionD, p_correctAnswer);
END //

CREATE OR REPLACE PROCEDURE udspQuizQuestionDeactivate(IN p_id INT)
BEGIN
    UPDATE QuizQuestion SET isActive = 0 WHERE id = p_id;
END //

CREATE OR REPLACE PROCEDURE udspQuizQuestionOptionDelete(IN p_id INT)
BEGIN
    DELETE FROM QuizQuestion WHERE id = p_id;
END //

CREATE OR REPLACE PROCEDURE udspQuizQuestionOptionUpdate(IN p_id INT, IN p_categoryId INT, IN p_question TEXT,
    IN p_optionA VARCHAR(500), IN p_optionB VARCHAR(500), IN p_optionC VARCHAR(500), IN p_optionD VARCHAR(500),
    IN p_correctAnswer VARCHAR(500))
BEGIN
    UPDATE QuizQuestion
    SET categoryId = p_categoryId, question = p_question, optionA = p_optionA, optionB = p_optionB,
        optionC = p_optionC, optionD = p_optionD, correctAnswer = p_correctAnswer
    WHERE id = p_id;
END //

CREATE OR REPLACE PROCEDURE udspQuizHistoryInsert(IN p_userId INT, IN p_categoryId INT, IN p_totalQuestions INT,
    IN p_correctAnswers INT, IN p_score INT)
BEGIN
    INSERT INTO QuizHistory (userId, categoryId, totalQuestions, correctAnswers, score)
    VALUES (p_userId, p_categoryId, p_totalQuestions, p_correctAnswers, p_score);
END //

CREATE OR REPLACE PROCEDURE udspQuizHistorySelect(IN p_userId INT)
BEGIN
    SELECT h.id, h.userId, h.categoryId, q.quizTitle, h.totalQuestions, h.correctAnswers, h.score, h.attemptDate
    FROM QuizHistory h
    LEFT JOIN Quiz q ON q.id = h.categoryId
    WHERE h.userId = p_userId
    ORDER BY h.attemptDate DESC, h.id DESC;
END //

DELIMITER ;
