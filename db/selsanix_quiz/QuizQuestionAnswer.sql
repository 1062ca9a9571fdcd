DELIMITER //

CREATE OR REPLACE PROCEDURE udspQuizQuestionAnswerSelect(IN p_categoryId INT)
BEGIN
    SELECT id, categoryId, question, optionA, optionB, optionC, optionD, correctAnswer, isActive
    FROM QuizQuestion
    WHERE categoryId = p_categoryId
    ORDER BY id;
END //

DELIMITER ;
